// Stand-in for iTween: only AudioTo, which fades an AudioSource's volume and pitch linearly over time.
using UnityEngine;

public class iTween : MonoBehaviour
{
    AudioSource mSource;
    float mFromVolume, mFromPitch, mToVolume, mToPitch, mTime, mElapsed;

    // A newer call on the same object replaces the running fade.
    public static void AudioTo(GameObject target, float volume, float pitch, float time)
    {
        if (target == null) return;
        AudioSource source = target.GetComponent<AudioSource>();
        if (source == null) return;
        iTween tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        tween.mSource = source;
        tween.mFromVolume = source.volume;
        tween.mFromPitch = source.pitch;
        tween.mToVolume = volume;
        tween.mToPitch = pitch;
        tween.mTime = time;
        tween.mElapsed = 0f;
        tween.enabled = true;
    }

    void Update()
    {
        if (mSource == null) { enabled = false; return; }
        mElapsed += Time.deltaTime;
        float f = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        mSource.volume = mFromVolume + (mToVolume - mFromVolume) * f;
        mSource.pitch = mFromPitch + (mToPitch - mFromPitch) * f;
        if (f >= 1f) enabled = false;
    }
}
