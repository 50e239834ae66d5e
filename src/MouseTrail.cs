/*
 * Spawns a trail prefab where the left button goes down, moves it with the pointer while the
 * button is held, and lets it fade on release. Fading stops the emitters and swirls and destroys
 * the trail after a delay. The prefab comes from TrailTypes according to the current Trails value.
 * DrawHint and DrawPath spawn the same prefab but attach a HintController or
 * CharacterTrailController instead of following the mouse, and DrawHint also turns off mouse
 * drawing. A debug overlay switches trail types and shows a frame rate, and the most recently
 * awoken instance is reachable statically.
 */
using UnityEngine;
using System.Collections.Generic;

public class MouseTrail : MonoBehaviour
{
	/// <summary>
	/// Turns on the OnGUI overlay; the fields below feed its frame-rate readout.
	/// </summary>
	bool Debugging;
	
	float timeleft; 	// Left time for current interval
	float accum = 0;	// FPS accumulated over the interval
    int frames = 0; 	// Frames drawn over the interval
    public float UpdateIntervalFPS = 0.5f;
	string format = "N/A"; 	

	public Trails trails;
    public TrailTypes trailTypes;

	public bool DrawTrail = true;

    public static MouseTrail instance { get; set; }

    private bool drawing = false;

    [SerializeField]
    private Camera trailCamera;

    void Awake()
    {
        timeleft = UpdateIntervalFPS;
        // Set on Awake, so a later MouseTrail replaces it.
        instance = this;
    }

	// Define the various types of trails
	public enum Trails
	{
        Fire,
        Water,
        Friendship,
        Nature,
        Wind
	}
	
    // Current trail
    GameObject CurrentTrail;
    
    /// <summary>
    /// Holds every mouse-drawn trail so Clear can remove them; entries whose timers already
    /// destroyed them read as null, hence the check there.
    /// </summary>
    List<GameObject> AllTrails = new List<GameObject>();

    public float ZOffset = 0;

    void Update()
    {
        if (DrawTrail)
        {
            InputChecker();
        }

        // StopDrawing clears drawing, so Drawing never runs on a trail that was just released and
        // nulled this frame.
        if (drawing)
        {
            Drawing();
        }
    }

    public void Clear()
    {
        StopDrawing();
		
		  for (int i = 0; i < AllTrails.Count; i++)
        {
            if (AllTrails[i] != null)
            {
                Destroy(AllTrails[i]);
            }
        }
    }

    void InputChecker()
    {
        if (Input.GetMouseButtonDown(0))
        {
            StartDrawing();
        }

        if (Input.GetMouseButtonUp(0))
        {
            StopDrawing();
        }
    }

    void StartDrawing()
    {
        Vector3 Pos = trailCamera.ScreenToWorldPoint(Input.mousePosition);
        // ZOffset replaces the depth so all trails sit on one plane.
        Pos.z = ZOffset;
		
		// Swirl effects under this object restart on each new stroke.
		foreach (SwirlEffect swirl in gameObject.GetComponentsInChildren<SwirlEffect>())
        {
            swirl.Play();
        }
        CurrentTrail = Instantiate(FindTrail(trails), Pos, Quaternion.identity) as GameObject;

        drawing = true;
        AllTrails.Add(CurrentTrail);
    }
 

    void Drawing()
    {
        Vector3 Pos = trailCamera.ScreenToWorldPoint(Input.mousePosition);
        Pos.z = ZOffset;
        CurrentTrail.transform.position = Pos;
    }

    void StopDrawing()
    {
        StopDrawing(5f);
    }

    public void StopDrawing(float _timeBeforeDestroy)
    {
        if (CurrentTrail != null)
        {
            drawing = false;
            // Destruction is deferred so particles can fade; release uses 5 s, while StopHint
            // passes 0.
            DestroyAfterTime DAT = CurrentTrail.AddComponent<DestroyAfterTime>();
            DAT.TimeBeforeDestroy = _timeBeforeDestroy;

            //Stop all particle emitters
            foreach (ParticleSystem psystem in CurrentTrail.GetComponentsInChildren<ParticleSystem>())
            {
                psystem.Stop();
            }
            if (CurrentTrail.particleSystem != null)
            {
                CurrentTrail.particleSystem.Stop();
            }

            //stop swirls
            foreach (SwirlEffect swirl in CurrentTrail.gameObject.GetComponentsInChildren<SwirlEffect>())
            {
                swirl.StopPlaying();
            }

            // Cleared so the next stroke, hint or path creates a fresh trail and repeat stop calls
            // do nothing.
            CurrentTrail = null;
        }
    }


    public GameObject FindTrail(Trails trailtype)
    {
        switch (trailtype)
        {
            case Trails.Fire:
                return trailTypes.FireTrail;

            case Trails.Water:
                return trailTypes.WaterTrail;

            case Trails.Friendship:
                return trailTypes.FriendshipTrail;

            case Trails.Nature:
                return trailTypes.NatureTrail;

            case Trails.Wind:
                return trailTypes.WindTrail;
        }
        // Any value outside the five cases falls back to the fire trail.
        return trailTypes.FireTrail;
    }

    public void ChangeTrail(Trails trailType)
    {
        // Affects only trails created afterwards; the current trail keeps its prefab.
        trails = trailType;
    }

    void OnGUI()
    {
        if (Debugging)
        {
            //Changing the trail type on the fly
            if (GUI.Button(new Rect(10, 10, 50, 50), "Fire") || Input.GetKeyDown(KeyCode.Alpha1))
            {
                ChangeTrail(Trails.Fire);
            }

            if (GUI.Button(new Rect(70, 10, 50, 50), "Water") || Input.GetKeyDown(KeyCode.Alpha2))
            {
                ChangeTrail(Trails.Water);
            }

            if (GUI.Button(new Rect(130, 10, 50, 50), "Friendshi") || Input.GetKeyDown(KeyCode.Alpha3))
            {
                ChangeTrail(Trails.Friendship);
            }

            if (GUI.Button(new Rect(190, 10, 50, 50), "Nature") || Input.GetKeyDown(KeyCode.Alpha4))
            {
                ChangeTrail(Trails.Nature);
            }

            if (GUI.Button(new Rect(250, 10, 50, 50), "Wind")|| Input.GetKeyDown(KeyCode.Alpha5))
            {
                ChangeTrail(Trails.Wind);
            }

            if (GUI.Button(new Rect(Screen.width - 150, 10, 140, 50), "Draw Hint"))
            {
                DrawHint(Vector3.zero, 4.5f, 30f);
            }
            
            if (GUI.Button(new Rect(Screen.width - 150, 70, 140, 50), "Set Draw Active"))
            {
                // Ends any active stroke before toggling, so no trail is left attached to the
                // pointer.
                StopDrawing();
                DrawTrail = !DrawTrail;
            }
            
            if(DrawTrail){
                 GUI.Label(new Rect(Screen.width - 150, 125, 140, 50), "Drawing");
            }
            else{
                 GUI.Label(new Rect(Screen.width - 150, 125, 140, 50), "Not Drawing");
            }

            timeleft -= Time.deltaTime;
            // Adds each frame's rate and averages at the end of the interval; 30 frames of 1/60 s
            // sum to 1800, giving 60 FPS.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;
           
            // Interval ended - update GUI text and start new interval
            if( timeleft <= 0.0 )
            {
                // display two fractional digits (f2 format)
                float fps = accum / frames;
                format = System.String.Format("{0:F2} FPS",fps);
                timeleft = UpdateIntervalFPS;
                accum = 0.0F;
                frames = 0;
            }
           GUI.Label(new Rect(10, 70, 100, 20), format);
        }
    }


    /// <summary>
    /// Simulates a mouse trail on a certian position on the screen
    /// </summary>
    /// <param name="Position">Eindpunt van de cirkel</param>
    /// <param name="Radius">Radius van de cirkel</param>
    /// <param name="SpeedToCenter">snelheid waarop naar het middelpunt wordt getrokken</param>
    public void DrawHint(Vector3 Position, float Radius, float SpeedToCenter)
    {
        if (CurrentTrail != null)
        {
            StopDrawing();
        }

        // Mouse drawing stays off until DrawTrail is set again, so a click cannot replace the hint
        // trail.
        DrawTrail = false;
        //Begin positie bepaling (Vanuit de hoek)
        Vector3 Pos = trailCamera.ScreenToWorldPoint(Vector3.zero);
        CurrentTrail = Instantiate(FindTrail(trails), Pos, Quaternion.identity) as GameObject;

        HintController HC = CurrentTrail.AddComponent<HintController>();
        HC.CirclePos = Position;
        HC.CircleRadius = Radius;
        HC.CircleTimeToCentet = SpeedToCenter;
        HC.ZOffset = ZOffset;
    }

    public void StopHint()
    {
        if (CurrentTrail != null)
        {
            StopDrawing(0f);
        }
    }

    /// <summary>
    /// Teken aan de hand van een bepaald pad
    /// </summary>
    /// <param name="Path">Pad dat afgegaan moet worden (in vector3's)</param>
    /// <param name="speed">Speel waarmee over het pad gegaan moet worden</param>
    public CharacterTrailController DrawPath(Vector3[] Path, float speed, bool destroyOld = true)
    {
        // With destroyOld false, the previous trail is not stopped here and this component loses
        // its reference to it.
        if (CurrentTrail != null && destroyOld)
        {
            StopDrawing();
        }
        //Find the first vector in the path
        Vector3 Pos = Path[0];
        CurrentTrail = Instantiate(FindTrail(trails), Pos, Quaternion.identity) as GameObject;

        CharacterTrailController CTC = CurrentTrail.AddComponent<CharacterTrailController>();
        CTC.SetPath(Path, speed);

        return CTC;
    }
}
	
/// <summary>
/// Serializable so the five prefab slots are edited and saved as one group on MouseTrail.
/// </summary>
[System.Serializable]
public class TrailTypes
{
    public GameObject FireTrail;
    public GameObject WaterTrail;
    public GameObject FriendshipTrail;
    public GameObject NatureTrail;
    public GameObject WindTrail;
}
