/*
 * Runs a shape-tracing minigame. While the left button is held, touching a registered point
 * collider other than the last one hit adds progress, and releasing the button drains it. Progress
 * is hits divided by laps times points, and it drives staggered 0–1 ramps. These ramps fade in the
 * flow texture, frame, glow and audio and speed up the texture scroll. After three seconds without
 * a hit, a help sequence blinks effects around the shape. Full progress starts a three-second
 * outro that ends by setting AnimOutComplete. trailCamera must be assigned before input arrives,
 * and TearDown removes spawned effects and the looping sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class MotionMinigame : MonoBehaviour
{
    public GameObject[] Points;
    public GameObject Flow;
	public GameObject Glow;
	

    bool FirstHit = true;
    List<GameObject> points = new List<GameObject>();
	
    public GameObject Effect;
    List<GameObject> Effects = new List<GameObject>();

    public GameObject Frame;
    public GameObject Background;

    public Texture2D Texture;
    public bool Running = true;

    public bool Complete = false;
	public bool AnimOutComplete = false;

    public float Speed;

    GameObject LastHit;

    public float DesiredLaps = 3f;
	float startTime;
	
    float lastHitTime;
    float completeTime;

    /// <summary>
    /// Starts at 1 so mainProgress has a nonzero divisor until Start recomputes it from laps and
    /// point count.
    /// </summary>
    int totalHits = 1;
    /// <summary>
    /// A float, so the release drain can lower it by fractions of a hit.
    /// </summary>
    float hits;

    void Start()
    {
        startTime = Time.time;
		lastHitTime = Time.time;
		foreach(GameObject Point in Points)
        {
            // Points without a 2D collider are dropped, since CheckFlow finds hits only through
            // Physics2D overlaps.
            if (Point.collider2D == null)
            {
                Debug.Log("Missing Collider on a point");
            }
            else
            {
                points.Add(Point);
            }
        }
		
		// fill blinkpoints
        for (int i = 0; i < points.Count; i++)
        {
            blinkPoints.Add(points[i].transform.position);
			blinkPoints.Add(Vector3.Lerp(points[i].transform.position, points[(i+1) % points.Count].transform.position, 0.5f));
        }

        // Example: 3 laps over 4 points needs 12 hits for full progress.
        totalHits = Mathf.FloorToInt(DesiredLaps * points.Count);
		Frame.renderer.material.color = new Color(1f, 1f, 1f, 0f);
		Background.gameObject.SetActive(false);
        Restart();
		
		// Both loops start silent, and Update raises their volume as progress grows.
		audioGrowingLoop = net.mivonor.SoundManager.instance.PlaySound("fx_gesture_growing_loop", true);
		audioGrowingLoop.volume = 0f;
		audioMainLoop = net.mivonor.SoundManager.instance.PlaySound("fx_gesture_base_loop", true);
		audioMainLoop.volume = 0f;
    }

    float animOutProgress
    {
        get
        {
            // completeTime is 0 until completion, so the outro ramp stays at 0 during play.
            if (completeTime == 0f)
            {
                return 0f;
            }
            float result = Time.time - completeTime;
            // Maps 0–3 seconds after completion onto 0–1; for example, 1.5 s gives 0.5.
            return Mathf.Clamp(result, 0f, 3f) / 3f;
        }
    }
	
	float mainProgress 
	{
		get
		{
			return Mathf.Clamp01(hits / totalHits);
		}
	}
	
	float alphaProgress
    {
		get
		{
			float inMin = 0.0f;
			float inMax = 0.3f;
			// Remaps the 0–0.3 slice of mainProgress to 0–1, so 0.15 gives 0.5. The ramps below
			// use 0.2–0.5, 0.3–0.8 and 0.6–1.0, so the effects come in one after another.
			return Mathf.Clamp01((mainProgress - inMin) / (inMax - inMin));
		}
    }
	
	float flashProgress
    {
		get
		{
			float inMin = 0.2f;
			float inMax = 0.5f;
			return Mathf.Clamp01((mainProgress - inMin) / (inMax - inMin));
		}
    }
	
	float speedProgress
    {
		get
		{
			float inMin = 0.3f;
			float inMax = 0.8f;
			return Mathf.Clamp01((mainProgress - inMin) / (inMax - inMin));
		}
    }
	
	float glowProgress
    {
		get
		{
			float inMin = 0.6f;
			float inMax = 1.0f;
			return Mathf.Clamp01((mainProgress - inMin) / (inMax - inMin));
		}
    }
	
	AudioSource audioGrowingLoop;
	AudioSource audioMainLoop;

    void Update()
    {
		// The exact compare works because the clamp makes mainProgress exactly 1 once hits reach
		// totalHits. Complete makes this branch run once. It starts fast blinking as part of the
		// outro.
		if (mainProgress == 1f && !Complete)
		{
			Complete = true;
			completeTime = Time.time;
			blinkDelay = 0.1f;
			BlinkNextPoint();
		}
		
		if (animOutProgress == 1f)
		{
			AnimOutComplete = true;
		}
		
        if (!Complete)
        {
			if (Input.GetMouseButton(0))
			{
				CheckFlow();
			}
			else
			{
				// Releasing drains four hits per second, floored at zero; for example, 2 hits
				// reach 0 after half a second.
				hits = Mathf.Max(0f, hits - 4f * Time.deltaTime);
			}
			
			Flow.renderer.material.SetFloat("_Alpha", 0.1f + alphaProgress * 0.9f);
			Flow.renderer.material.SetFloat("_FlashController", 1f - 0.25f * flashProgress);
			Speed = 2f * speedProgress;
			
			GlowColor.a = glowProgress;
			Glow.renderer.material.SetColor("_TintColor", GlowColor);
			Glow.transform.localScale = Vector3.Lerp(Glow.transform.localScale, 
				new Vector3(1f + glowProgress * 0.5f, 1f, 1f + glowProgress * 0.5f), Time.deltaTime);
            
            // StartHelpSequence resets lastHitTime, so the frame fade below counts from when help
            // began.
            if (Time.time - lastHitTime > 3f && !isHelping)
            {
                StartHelpSequence();
            }
            if (isHelping)
            {
                // During help, the frame goes from transparent to 0.75 alpha over one second.
                Frame.renderer.material.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 0.75f), 
					Mathf.Clamp01((Time.time - lastHitTime) / 1f));
            }
            else
            {
                Frame.renderer.material.color = new Color(1f, 1f, 1f, alphaProgress);
            }
			
			if (audioGrowingLoop != null)
			{
				audioGrowingLoop.volume = speedProgress * net.mivonor.VolumeController.instance.GetCategoryVolume("effect");
			}
			
			if (audioMainLoop != null)
			{
				audioMainLoop.volume = alphaProgress * net.mivonor.VolumeController.instance.GetCategoryVolume("effect");
			}
        }
        else
        {
			
            // The form 1 - (p - 0.8) / 0.2 holds alpha at 1 until 80% of the outro, then fades it
            // to 0; p = 0.9 gives 0.5.
            Flow.renderer.material.SetFloat("_Alpha", Mathf.Clamp01(1f - (animOutProgress - 0.8f) / (1f - 0.8f)));
            Speed = 2f + 20f * animOutProgress;
			
			GlowColor.a = Mathf.Clamp01(1f - (animOutProgress - 0.8f) / (1f - 0.8f));
			Glow.renderer.material.SetColor("_TintColor", GlowColor);
			Glow.transform.localScale = Vector3.Lerp(Glow.transform.localScale, 
				new Vector3(1.5f + animOutProgress, 1f, 1.5f + animOutProgress), Time.deltaTime);
			
            // The blink interval shrinks from 0.11 s to 0.01 s over the outro, and blinking is
            // cancelled past 80%.
            blinkDelay = 0.01f + 0.1f * (1f - animOutProgress);
            if (animOutProgress > 0.8f)
            {
                CancelInvoke("BlinkNextPoint");
            }
            
			Frame.renderer.material.color = new Color(1f,1f,1f, Mathf.Clamp01(1f - (animOutProgress - 0.8f) / (1f - 0.8f)));
			
			
			// The volume test is true only once, because this block sets the volume to 0, so the
			// end sound plays a single time.
			if (audioGrowingLoop != null && animOutProgress > 0.6f && audioGrowingLoop.volume > 0f)
			{
				audioGrowingLoop.volume = 0f;
				net.mivonor.SoundManager.instance.StopSound("fx_gesture_growing_loop");
				net.mivonor.SoundManager.instance.StopSound("fx_gesture_base_loop");
				net.mivonor.SoundManager.instance.PlaySound("fx_gesture_end", false);
			}
			
			if (audioMainLoop != null)
			{
				// The base loop stays at full volume until 60% of the outro and is silent by 70%.
				audioMainLoop.volume = Mathf.Clamp01(1f - (animOutProgress - 0.6f) / (0.7f - 0.6f)) * net.mivonor.VolumeController.instance.GetCategoryVolume("effect");
			}
			
        }
        FlowController();
    }

    void CheckFlow()
    {
        if (FirstHit)
        {
			Vector3 mousePosition = Input.mousePosition;
			mousePosition.z = 5f;
            // A z of 5 sets the distance from the camera at which the screen point is converted to
            // world space.
            Vector2 point = trailCamera.ScreenToWorldPoint(mousePosition);

            Collider2D[] points = Physics2D.OverlapPointAll(point);
            if (points.Length > 0)
            {
                foreach (Collider2D hit in points)
                {	
                    if (this.points.Contains(hit.gameObject))
                    {
                        // The hit must differ from the previous one, so holding over one point
                        // scores once and progress needs movement between points; break counts at
                        // most one hit per frame.
                        if (LastHit == null || hit.gameObject != LastHit)
                        {
                            Hit(hit.gameObject);
                            break;
                        }
                    }
                }
            }
            
        }
    }

    public Color GlowColor = Color.white;
	
    void Hit(GameObject Lasthit)
    {
        // Each hit resets the idle timer and cancels any help blinking.
        hits++;
        lastHitTime = Time.time;

        StopHelpSequence();

        LastHit = Lasthit;

        if (Effect != null)
        {
            CreateEffect(Lasthit.transform.position);
        }
    }

    void Restart()
    {
        Speed = 0f;
        // Alpha is taken from Speed, which was just set to 0, so the flow starts invisible.
        Flow.renderer.material.SetFloat("_Alpha", Speed);
        Flow.renderer.material.SetFloat("_FlashController", 1f);
        Flow.renderer.material.SetTexture("_MainTex", Texture);

        Complete = false;
		AnimOutComplete = false;
    }

    bool isHelping = false;
    int lastBlinkIndex = 0;
	
	float blinkDelay = 0.1f;
	List<Vector3> blinkPoints = new List<Vector3>();
	
    public void StartHelpSequence()
    {
        lastHitTime = Time.time;
        
        isHelping = true;
        // BlinkNextPoint reschedules itself with blinkDelay, so the chain runs until CancelInvoke.
        Invoke("BlinkNextPoint", 0f);
    }

    public void StopHelpSequence()
    {
        isHelping = false;
        CancelInvoke("BlinkNextPoint");
    }

    void BlinkNextPoint()
    {
        if (Effect != null)
        {
            // The index keeps growing across help sessions, and the modulo wraps it around the
            // loop of blinkPoints.
            CreateEffect( blinkPoints[lastBlinkIndex++ % blinkPoints.Count] );
        }
        Invoke("BlinkNextPoint", blinkDelay);
    }

    void CreateEffect(Vector3 pos)
    {
        GameObject GO = Instantiate(Effect, pos, Quaternion.identity) as GameObject;
        GO.transform.parent = transform;
        // Each effect destroys itself after two seconds. Effects keeps the references, and
        // destroyed objects compare equal to null, hence the null check in TearDown.
        GO.AddComponent<DestroyAfterTime>().TimeBeforeDestroy = 2f;
        Effects.Add(GO);
    }

    public void TearDown()
    {
		Debug.Log("TEAR DOWN MOTIONMINIGAME");
        CancelInvoke("BlinkNextPoint");
        for (int i = 0; i < Effects.Count; i++)
        {
            if (Effects[i] != null)
            {
                Destroy(Effects[i]);
            }
        }
		net.mivonor.SoundManager.instance.StopSound("fx_gesture_growing_loop");
		net.mivonor.SoundManager.instance.StopSound("fx_gesture_base_loop");
    }

    void FlowController()
    {
        float Offset = Flow.renderer.material.GetTextureOffset("_MainTex").y;
        // The offset steps back by 1 once it passes 1. The scroll rate is 0.5 + Speed / 2 per
        // second: 0.5 at rest, 1.5 at Speed 2 and 11.5 at the outro's Speed of 22.
        if (Offset > 1f)
        {
            Offset = Offset - 1f;
        }
        Flow.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, Offset + Time.deltaTime * (Speed * 0.5f + 0.5f)));
    }

    Camera _trailCamera;
	
	/// <summary>
	/// Must be set from outside before CheckFlow runs; nothing in this class assigns it.
	/// </summary>
	public Camera trailCamera {
		get {
			return _trailCamera;
		}
		
		set {
			_trailCamera = value;
		}
	}
}
