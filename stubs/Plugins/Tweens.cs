// Stand-in for NGUI's tweens: UITweener and TweenAlpha/Scale/Position/Rotation/Color, moved each frame in Update.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;        // 0..1 position in the tween
    float mDirection = 1f; // -1 on the way back of a PingPong
    float mElapsed;       // game time since Begin, for the delay

    // Gets or adds T on go and starts it from the current value (onFinished is kept).
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if ((UITweener)tween == null) tween = go.AddComponent<T>();
        tween.mFactor = 0f;
        tween.mDirection = 1f;
        tween.mElapsed = 0f;
        tween.delay = 0f;
        tween.style = Style.Once;
        tween.duration = duration;
        tween.SetStartToCurrentValue();
        tween.enabled = true;
        return tween;
    }

    protected abstract void SetStartToCurrentValue();

    // Applies the value at f (0 = from, 1 = to).
    protected abstract void OnUpdate(float f);

    protected void Update()
    {
        float dt = Time.deltaTime;
        mElapsed += dt;
        if (mElapsed < delay) return;
        // On the frame the delay runs out only the time past it counts.
        float run = Mathf.Min(dt, mElapsed - delay);
        float step = duration > 0f ? run / duration : 1f;
        mFactor += step * mDirection;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1f; }
            if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1f; }
            mFactor = Mathf.Clamp01(mFactor);
        }
        else if (mFactor >= 1f)
        {
            mFactor = 1f;
            Sample(1f);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        Sample(mFactor);
    }

    void Sample(float factor)
    {
        float f = Ease(Mathf.Clamp01(factor));
        if (animationCurve != null) f = animationCurve.Evaluate(f);
        OnUpdate(f);
    }

    float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseIn: return f * f;
            case Method.EaseOut: return 1f - (1f - f) * (1f - f);
            case Method.EaseInOut: return f * f * (3f - 2f * f);
        }
        return f;
    }

    Color mStored = Color.white; // the colour when there is neither a widget nor a renderer

    // The colour of the UIWidget on the GameObject, else of its renderer's material (TweenAlpha, TweenColor).
    protected Color targetColor
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.color;
            Renderer r = renderer;
            return r != null ? r.material.color : mStored;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            Renderer r = renderer;
            if (w != null) w.color = value;
            else if (r != null) r.material.color = value;
            else mStored = value;
        }
    }
}

// Alpha of the UIWidget on the GameObject, else of its renderer's material color.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float value
    {
        get { return targetColor.a; }
        set { Color c = targetColor; c.a = value; targetColor = c; }
    }

    protected override void SetStartToCurrentValue() { from = value; }
    protected override void OnUpdate(float f) { value = from + (to - from) * f; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.to = alpha;
        return tween;
    }
}

// transform.localScale.
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void SetStartToCurrentValue() { from = transform.localScale; }
    protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.to = scale;
        return tween;
    }
}

// transform.localPosition.
public class TweenPosition : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void SetStartToCurrentValue() { from = transform.localPosition; }
    protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.to = pos;
        return tween;
    }
}

// transform.localRotation.
public class TweenRotation : UITweener
{
    public Quaternion from = Quaternion.identity;
    public Quaternion to = Quaternion.identity;

    protected override void SetStartToCurrentValue() { from = transform.localRotation; }
    protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Slerp(from, to, f); }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation tween = Begin<TweenRotation>(go, duration);
        tween.to = rot;
        return tween;
    }
}

// Color of the UIWidget on the GameObject, else of its renderer's material.
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    Color value
    {
        get { return targetColor; }
        set { targetColor = value; }
    }

    protected override void SetStartToCurrentValue() { from = value; }
    protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration);
        tween.to = color;
        return tween;
    }
}
