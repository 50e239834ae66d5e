// Stand-in for Unity's engine (UnityEngine): Renderer and Material, which only keep their values to be read back. Written for this game's calls; no renderer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;

        // Each renderer has its own material: made on first read, and copied on read if another renderer
        // owns it (e.g. a renderer copied by Instantiate).
        public Material material
        {
            get
            {
                if (_material == null) _material = new Material();
                else if (_material.owner != this) _material = new Material(_material);
                _material.owner = this;
                return _material;
            }
            set
            {
                _material = value;
                if (value != null) value.owner = this;
            }
        }
    }

    public class Material : Object
    {
        internal Renderer owner;

        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        /// <summary>
        /// The queue is a fixed 2000 in this stub because there is no shader, whereas Unity takes a
        /// material's render queue from its shader unless it is overridden.
        /// </summary>
        public int renderQueue = 2000;

        public Material()
        {
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetColor(string prop, Color c) { colors[prop] = c; }
        public Color GetColor(string prop) { Color c; return colors.TryGetValue(prop, out c) ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetFloat(string prop, float f) { floats[prop] = f; }
        public void SetTexture(string prop, Texture t) { textures[prop] = t; }
        public Texture GetTexture(string prop) { Texture t; return textures.TryGetValue(prop, out t) ? t : null; }
        public void SetTextureOffset(string prop, Vector2 o) { offsets[prop] = o; }
        public Vector2 GetTextureOffset(string prop) { Vector2 o; return offsets.TryGetValue(prop, out o) ? o : Vector2.zero; }
        public void SetTextureScale(string prop, Vector2 s) { scales[prop] = s; }
        public Vector2 GetTextureScale(string prop) { Vector2 s; return scales.TryGetValue(prop, out s) ? s : Vector2.one; }
    }
}
