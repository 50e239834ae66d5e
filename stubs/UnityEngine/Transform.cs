// Stand-in for Unity's engine (UnityEngine): Transform (hierarchy; local and world position, rotation, scale). Written for this game's calls; no renderer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _position;
        Quaternion _rotation = Quaternion.identity;
        Vector3 _scale = Vector3.one;

        public Vector3 localPosition { get { return _position; } set { _position = value; } }
        public Quaternion localRotation { get { return _rotation; } set { _rotation = value; } }
        public Vector3 localScale { get { return _scale; } set { _scale = value; } }

        // World values: parent position + parent rotation * (parent scale * localPosition), up the chain.
        public Vector3 position
        {
            get { return (object)_parent == null ? _position : _parent.TransformPoint(_position); }
            set { _position = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return (object)_parent == null ? _rotation : _parent.rotation * _rotation; }
            set { _rotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        /// <summary>
        /// Scales are multiplied axis by axis with no regard to rotation, whereas Unity derives
        /// lossyScale from the world matrix, which differs when a rotated child sits under a
        /// non-uniformly scaled parent.
        /// </summary>
        public Vector3 lossyScale { get { return (object)_parent == null ? _scale : Vector3.Scale(_parent.lossyScale, _scale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = _position + _rotation * Vector3.Scale(_scale, p);
            return (object)_parent == null ? v : _parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if ((object)_parent != null) p = _parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(_rotation) * (p - _position);
            return new Vector3(Div(v.x, _scale.x), Div(v.y, _scale.y), Div(v.z, _scale.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        // Setting the parent keeps the world position, rotation and scale.
        public Transform parent { get { return _parent; } set { SetParent(value); } }
        void SetParent(Transform p)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if ((object)_parent != null) _parent.children.Remove(this);
            _parent = p;
            if ((object)p != null) p.children.Add(this);
            position = pos;
            rotation = rot;
            Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
            _scale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            if (was != gameObject.activeInHierarchy) Host.ActiveChanged(gameObject, !was);
        }

        internal void CopyLocal(Transform t) { _position = t._position; _rotation = t._rotation; _scale = t._scale; }

        public Transform root { get { Transform t = this; while ((object)t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, whereas
        /// Unity throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        // A direct child by name ("a/b" walks down).
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
