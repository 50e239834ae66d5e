/*
 * One tappable hidden object in the scene. Init loads its texture into a private material copy
 * with the given colours, sizes it from the texture, sets its render queue from depth, and wires
 * the Touchable. A tap raises OnPressed with the item id only while the item is unfound. ItemFound
 * marks it found, scales it up, hides the texture and plays two particle bursts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace net.cape.legoelves.view.hiddenobject
{
  public class HiddenItem : MonoBehaviour
  {

    /// <summary>
    /// Handlers receive the item id, which is the last segment of the texture path.
    /// </summary>
    public delegate void HiddenItemEventHandler(string _id);
    public event HiddenItemEventHandler OnPressed;

    public string id;
    /// <summary>
    /// Stored from Init as a camera position for hints; nothing in this class reads it.
    /// </summary>
    public float hintCamPos;
    public string texturePath;
    public int statusbarItemHolderId;
    /// <summary>
    /// Once true, taps no longer raise OnPressed.
    /// </summary>
    public bool found;

    void Start()
    {
      found = false;
    }

    void Update()
    {
    }

    /// <summary>
    /// Same as the longer overload with a scale of 1.
    /// </summary>
    public void Init(string _textureResourceName, float _hintCamPos, Color mainColor, Color emmisionColor)
    {
      Init(_textureResourceName, _hintCamPos, mainColor, emmisionColor, 1);
    }

    public void Init(string _textureResourceName, float _hintCamPos, Color mainColor, Color emmisionColor, float _scale)
    {
      string[] pathSegments = _textureResourceName.Split(new string[] { "/" }, System.StringSplitOptions.None);
      // The last "/" segment becomes the id: "Items/lamp" gives "lamp", and a path without "/" is
      // used whole.
      id = pathSegments[pathSegments.Length - 1];

      texturePath = _textureResourceName;
      hintCamPos = _hintCamPos;

      // Needs a child named "Texture" with a renderer and a Touchable below it; its material is
      // copied so colour changes stay on this item alone.
      GameObject _goTexture = transform.FindChild("Texture").gameObject;

      // change shader so we can change the color
      _goTexture.renderer.material = new Material(_goTexture.renderer.material);

      // set texture
      Texture _tex = (Texture)Instantiate(Resources.Load(_textureResourceName));
      _goTexture.renderer.material.mainTexture = _tex;

      _goTexture.renderer.material.SetColor("_Color", mainColor);
      _goTexture.renderer.material.SetColor("_Emission", emmisionColor);

      // Scale is texture pixels times _scale divided by 100: a 256×128 texture at scale 1 gives x
      // 2.56 and z 1.28; y is 0.
      _goTexture.transform.localScale = new Vector3(_tex.width * _scale * 0.01f, 0, _tex.height * _scale * 0.01f);

      // The render queue is 1000 plus the world z truncated to an int, so z 25.7 gives 1025.
      _goTexture.renderer.material.renderQueue = (int)(1000 + _goTexture.transform.position.z);
      
      Touchable t = _goTexture.GetComponentInChildren<Touchable>();
      t.OnTouchDown += OnItemPressed;
    }

    public void ItemFound(ParticleSystem _itemFoundParticles)
    {
      found = true;
      StartCoroutine(DoItemFoundAnim(_itemFoundParticles));
    }

    private IEnumerator DoItemFoundAnim(ParticleSystem _itemFoundParticles)
    {
      // Scales to 1.5 times over 0.1 s; the texture is hidden when that time ends.
      TweenScale ts = TweenScale.Begin(gameObject, 0.1f, gameObject.transform.localScale * 1.5f);
      ts.method = UITweener.Method.EaseOut;

      StartCoroutine(ShowItemFoundParticles(_itemFoundParticles));

      yield return new WaitForSeconds(0.1f);

      GameObject _goTexture = transform.FindChild("Texture").gameObject;
      _goTexture.SetActive(false);
    }

    /// <summary>
    /// Two clones of the template start 0.05 s and 0.2 s in, each with a random seed so the bursts
    /// differ. Both are destroyed after the template's duration.
    /// </summary>
    private IEnumerator ShowItemFoundParticles(ParticleSystem _itemFoundParticles)
    {
      yield return new WaitForSeconds(0.05f);

      ParticleSystem _ps = (ParticleSystem)GameObject.Instantiate(_itemFoundParticles);
      _ps.transform.parent = this.transform;
      _ps.transform.localPosition = Vector3.zero;
      _ps.transform.localScale = Vector3.one;
      _ps.randomSeed = (uint)Random.Range(0, 10000);

      yield return new WaitForSeconds(0.15f);

      ParticleSystem _ps2 = (ParticleSystem)GameObject.Instantiate(_itemFoundParticles);
      _ps2.transform.parent = this.transform;
      _ps2.transform.localPosition = Vector3.zero;
      _ps2.transform.localScale = Vector3.one;
      _ps2.randomSeed = (uint)Random.Range(0, 10000);

      yield return new WaitForSeconds(_itemFoundParticles.duration);
      GameObject.DestroyImmediate(_ps.gameObject);
      GameObject.DestroyImmediate(_ps2.gameObject);
    }

    /// <summary>
    /// Removes the first Touchable under the item and does nothing when none exists.
    /// </summary>
    public void DestroyTouchable()
    {
      Touchable t = GetComponentInChildren<Touchable>();
      if (t != null)
      {
        GameObject.DestroyImmediate(t);
      }
    }

    private void OnItemPressed(Touchable _touchable)
    {
      Debug.Log("Item pressed... id:" + id);
      if (!found)
      {
        if (OnPressed != null)
        {
          OnPressed(id);
        }
      }
    }
  }
}
