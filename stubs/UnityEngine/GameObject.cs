// Stand-in for Unity's engine (UnityEngine): GameObject (components, active state, Find, SendMessage, legacy shortcuts). Written for this game's calls; no renderer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool asset, keep;   // made by a prefab builder; kept over scene loads
        bool _active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            asset = Host.InAssetMode;
            if (!asset) Host.objects.Add(this);
            transform = (Transform)AddComponent(typeof(Transform));
        }

        public bool activeSelf { get { return _active; } internal set { _active = value; } }
        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform?._parent;
                return !destroyed && _active && ((object)p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            // This stub returns quietly on a destroyed object, while Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (_active == value || destroyed) return;
            bool was = activeInHierarchy;
            _active = value;
            if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            GameObject prev = Component.constructing;
            Component c;
            Component.constructing = this;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Component.constructing = prev; }
            c.SetGameObject(this);
            comps.Add(c);
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in comps) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { return comps.FirstOrDefault(c => type.IsInstanceOfType(c)); }

        // Self first, then the children depth first; active objects only.
        public T GetComponentInChildren<T>() { return InChildren().OfType<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return InChildren().OfType<T>().ToArray(); }
        internal IEnumerable<Component> InChildren()
        {
            if (!activeInHierarchy) yield break;
            foreach (Component c in comps.ToArray()) yield return c;
            foreach (Transform t in transform.children.ToArray())
                foreach (Component c in t.gameObject.InChildren()) yield return c;
        }

        // First active object with that name.
        public static GameObject Find(string name) { return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        // Calls the method on every component that has it, with the argument or without.
        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        /// <summary>
        /// If no component has the method, this stub skips it and says nothing; Unity's SendMessage
        /// by default logs an error that the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in comps.ToArray()) if (!c.destroyed) Host.Send(c, methodName, value);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    }
}
