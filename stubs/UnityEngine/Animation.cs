// Stand-in for Unity's engine (UnityEngine): legacy Animation with clips of localPosition curves, applied by Sample(); AnimationCurve (Hermite) and Keyframe. Written for this game's calls; no renderer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0];
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        // Straight line: both tangents are the slope.
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        // Flat tangents at both ends: a smooth S.
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        // Cubic Hermite between the surrounding keys (out tangent of the left key, in tangent of the right);
        // clamped to the first/last value outside the keys.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            Keyframe last = keys[keys.Length - 1];
            if (t >= last.time) return last.value;
            int i = 1;
            while (keys[i].time < t) i++;
            Keyframe k0 = keys[i - 1], k1 = keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            float s = (t - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value
                + (s3 - 2f * s2 + s) * dt * k0.outTangent
                + (-2f * s3 + 3f * s2) * k1.value
                + (s3 - s2) * dt * k1.inTangent;
        }
    }

    public class AnimationClip : Object
    {
        internal class Binding
        {
            public string path;
            public int axis;   // 0 x, 1 y, 2 z of localPosition
            public AnimationCurve curve;
        }

        internal readonly List<Binding> bindings = new List<Binding>();

        // Only Transform "localPosition.x|y|z" curves are supported; setting one again replaces it.
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            int axis = propertyName == "localPosition.x" ? 0 : propertyName == "localPosition.y" ? 1 : propertyName == "localPosition.z" ? 2 : -1;
            if (type != typeof(Transform) || axis < 0)
                throw new NotSupportedException("AnimationClip.SetCurve: only Transform localPosition.x/y/z, not " + type + " " + propertyName);
            string path = relativePath ?? "";
            bindings.RemoveAll(b => b.path == path && b.axis == axis);
            if (curve != null) bindings.Add(new Binding { path = path, axis = axis, curve = curve });
        }

        // The time of the last key over all curves.
        public float length
        {
            get
            {
                float len = 0f;
                foreach (Binding b in bindings)
                    if (b.curve.keys.Length > 0) len = Math.Max(len, b.curve.keys[b.curve.keys.Length - 1].time);
                return len;
            }
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time;
        public bool enabled;

        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        // Adds (or replaces) the clip under name.
        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = this[newName];
            if (s == null)
            {
                s = new AnimationState { name = newName };
                states.Add(s);
            }
            s.clip = clip;
        }

        // Enables that state at time 0 and disables the others; false when there is no such clip.
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            foreach (AnimationState o in states) o.enabled = false;
            s.enabled = true;
            s.time = 0f;
            return true;
        }

        // Applies every enabled state's curves at its time (no time passes here).
        public void Sample()
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled || s.clip == null) continue;
                foreach (AnimationClip.Binding b in s.clip.bindings)
                {
                    Transform target = b.path.Length == 0 ? transform : transform.FindChild(b.path);
                    if (target == null) continue;
                    Vector3 p = target.localPosition;
                    float v = b.curve.Evaluate(s.time);
                    if (b.axis == 0) p.x = v; else if (b.axis == 1) p.y = v; else p.z = v;
                    target.localPosition = p;
                }
            }
        }
    }
}
