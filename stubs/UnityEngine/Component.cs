// Stand-in for Unity's engine (UnityEngine): Component (gameObject, transform, lookups, legacy shortcuts) and Behaviour (enabled, with OnEnable/OnDisable). Written for this game's calls; no renderer.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal static GameObject constructing;   // the GameObject an AddComponent is making this for
        internal bool pending, awake, onEnabled, started;   // wake deferred; Awake, OnEnable, Start done
        GameObject _go;

        public Component() { _go = constructing; }
        internal void SetGameObject(GameObject g) { _go = g; }

        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go?.transform; } }
        public override string name { get { return _go?.name; } set { if ((object)_go != null) _go.name = value; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }

        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { _go.SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }

        public Renderer renderer { get { return _go.renderer; } }
        public Collider collider { get { return _go.collider; } }
        public Collider2D collider2D { get { return _go.collider2D; } }
        public Camera camera { get { return _go.camera; } }
        public ParticleSystem particleSystem { get { return _go.particleSystem; } }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        // Enabling or disabling sends OnEnable / OnDisable to a woken behaviour on an active object.
        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled != value) { _enabled = value; Host.EnabledChanged(this); } }
        }
    }
}
