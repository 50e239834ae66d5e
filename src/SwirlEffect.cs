/*
 * Moves a particle object around its parent along three animation curves for a set time, with
 * emission on while playing and zero when stopped. A component with theSwirl set instead clones
 * ParticleToSwirl SwirlAmount times, each clone with a staggered phase offset, parents the clones
 * here and removes itself. Loop restarts the cycle; otherwise it stops at the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwirlEffect : MonoBehaviour
{
    public GameObject ParticleToSwirl;

    public AnimationCurve XCurve = AnimationCurve.Linear(0, 0, 1, 0);
    public AnimationCurve YCurve = AnimationCurve.Linear(0, 0, 1, 0);
    public AnimationCurve ZCurve = AnimationCurve.Linear(0, 0, 1, 0);

    public Vector3 Repeate = new Vector3(1, 1, 1);
    public Vector3 Scale = new Vector3(1, 1, 1);
    public AnimationCurve XYScaleMultiplyer = AnimationCurve.Linear(0, 1, 1, 0);

    public Vector3 Offset = new Vector3(0f, 0f, 0f);

    public float time = 1f;
    public float OverAllScale = 1f;

    public float SwirlAmount = 1f;

    public bool theSwirl = true;
    public bool FollowParent = false;

    public bool Loop = false;

    public bool Playing = false;

    float EmitionRate;

    float runningTime = 0;

    // Use this for initialization
	void Start () 
    {
        runningTime = 0;
        if (theSwirl)
        {
            calcSwirl();
        }
        else
        {
            // The emission rate is captured so Play can restore it after StopPlaying sets it to
            // zero.
            EmitionRate = particleSystem.emissionRate;
            Play();
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Playing)
        {
            calcPosition();
        }
	}

    void calcPosition()
    {
        if (runningTime >= time)
        {
            if (Loop)
            {
                Restart();
            }
            else
            {
                StopPlaying();
                return;
            }
        }

        // Each axis samples its curve at elapsed fraction times Repeate plus Offset, wrapped to
        // 0–1; runningTime 0.5 with time 1 and Repeate 2 gives phase 0. X and Z are also scaled by
        // XYScaleMultiplyer across the cycle, which by default falls from 1 to 0, so the path
        // shrinks inward.
        float x = XCurve.Evaluate((runningTime * Repeate.x / time + Offset.x) % 1) * (Scale.x * XYScaleMultiplyer.Evaluate((runningTime / time) % 1));
        float y = YCurve.Evaluate((runningTime * Repeate.y / time + Offset.y) % 1) * Scale.y;
        float z = ZCurve.Evaluate((runningTime * Repeate.z / time + Offset.z) % 1) * (Scale.z * XYScaleMultiplyer.Evaluate((runningTime / time) % 1));
        
        Vector3 pos = new Vector3(x, y, z);

        // Without a parent, the position is left unchanged while time still advances.
        if (transform.parent != null)
        {
            transform.position = transform.parent.transform.position + (pos * OverAllScale);
        }

        runningTime += Time.deltaTime;
    }

    void calcSwirl()
    {
        List<GameObject> swirls = new List<GameObject>();
        // For example, SwirlAmount 4 gives clone offsets of +0.25, +0.5, +0.75 and +1.0, spreading
        // the clones evenly around the cycle.
        float swirl = 1f/ SwirlAmount;
        for (int i = 1; i <= SwirlAmount; i++)
        {
            GameObject swirlObj = Instantiate(ParticleToSwirl, transform.position, transform.rotation) as GameObject;
            swirls.Add(swirlObj);

            SwirlEffect circle = swirlObj.GetComponent<SwirlEffect>();
            // Clones run as plain movers and do not clone further; this relies on ParticleToSwirl
            // carrying a SwirlEffect.
            circle.theSwirl = false;
            circle.Offset = new Vector3(Offset.x + swirl * i, Offset.y + swirl * i, Offset.z + swirl * i);

            Destroy(GetComponent<SwirlEffect>());
        }
        foreach (GameObject Swirl in swirls)
        {
            Swirl.transform.parent = transform;
        }
    }

    public void StopPlaying()
    {
        particleSystem.emissionRate = 0;
        Playing = false;
    }

    public void Play()
    {
        particleSystem.emissionRate = EmitionRate;
        runningTime = 0;
        Playing = true;
    }

    public void Restart()
    {
        StopPlaying();
        Play();
    }
}
