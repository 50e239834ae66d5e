/*
 * Popup that counts found golden bricks up to ten. NewBrickFound queues bricks and starts the
 * popup only from IDLE. StartPopup slides the holder in, drains the queue with one increment and
 * sound every 0.5 s, and plays level-coloured particles when the count reaches exactly 10. It
 * waits 2 s, slides back, and restarts if more bricks arrived meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace net.cape.legoelves.view.hiddenobject
{
  public class GoldenBrickPopup : MonoBehaviour
  {

    public enum State
    {
      IDLE,
      APPEARING,
      COUNTING,
      DISAPPEARING
    }
    /// <summary>
    /// Public so callers can see whether a popup is running; NewBrickFound starts one only from
    /// IDLE.
    /// </summary>
    public State state;

    [SerializeField]
    private UIWidget bricksHolder;
    [SerializeField]
    private UILabel bricksLabel;

    [SerializeField]
    private List<UITexture> glowTexturesFront;
    [SerializeField]
    private List<UITexture> glowTexturesBack;
    [SerializeField]
    private List<Color> elementColorsFront;
    [SerializeField]
    private List<Color> elementColorsBack;
    [SerializeField]
    private List<GameObject> allFoundParticles;

    private Vector3 bricksHolderIdlePos;
    /// <summary>
    /// The counting position keeps the idle x and z and moves y to 0.
    /// </summary>
    private Vector3 bricksHolderCountingPos;

    private int levelId;
    private int nbBricks;
    /// <summary>
    /// Bricks reported but not yet counted; the running StartPopup consumes them, so calls during a
    /// popup are not lost.
    /// </summary>
    private int nbFoundBricksInQueue;

    private void Awake()
    {
      bricksHolderIdlePos = bricksHolder.transform.localPosition;
      bricksHolderCountingPos = new Vector3(bricksHolderIdlePos.x, 0, bricksHolderIdlePos.z);
      nbFoundBricksInQueue = 0;
      state = State.IDLE;
    }
    
    private void Start()
    {
    }

    /// <summary>
    /// levelId indexes elementColorsFront, elementColorsBack and allFoundParticles, so each needs
    /// an entry for that level.
    /// </summary>
    public void Init(int _nbBricks, int _levelId)
    {
      nbBricks = _nbBricks;
      levelId = _levelId;

      UpdateBricksLabel();
      UpdateGlowColor();
    }

    private void UpdateBricksLabel()
    {
      bricksLabel.text = nbBricks.ToString() + "/10";
    }

    private void UpdateGlowColor()
    {
      for (int i = 0; i < glowTexturesFront.Count; i++)
      {
        glowTexturesFront[i].color = elementColorsFront[levelId];
      }

      for (int i = 0; i < glowTexturesBack.Count; i++)
      {
        glowTexturesBack[i].color = elementColorsBack[levelId];
      }
    }

    private void Update()
    {
    }

    public void NewBrickFound()
    {
      nbFoundBricksInQueue++;
      
      if (state == State.IDLE)
      {
        StartCoroutine(StartPopup());
      }
    }

    private IEnumerator StartPopup()
    {
      state = State.APPEARING;
      TweenPosition tp = TweenPosition.Begin(bricksHolder.gameObject, 0.3f, bricksHolderCountingPos);
      tp.method = UITweener.Method.EaseOut;
      yield return new WaitForSeconds(1.5f);

      state = State.COUNTING;
      while (nbFoundBricksInQueue > 0)
      {
        nbBricks++;
        nbFoundBricksInQueue--;
        UpdateBricksLabel();
        // Only the step that lands exactly on 10 plays the particles and the all-found sound; any
        // other step plays the single-brick sound.
        if (nbBricks == 10)
        {
          GameObject _particles = (GameObject)GameObject.Instantiate(allFoundParticles[levelId]);
          _particles.transform.parent = bricksHolder.transform;
          _particles.transform.localScale = Vector3.one;
          _particles.transform.localPosition = Vector3.zero;
          StartCoroutine(DestroyAfterTime(_particles));
          mivonor.SoundManager.instance.PlaySound("fx_all_golden_bricks_found");
        }
        else
        {
          mivonor.SoundManager.instance.PlaySound("fx_golden_brick_found");
        }
        yield return new WaitForSeconds(0.5f);
      }


      yield return new WaitForSeconds(2f);
      state = State.DISAPPEARING;
      tp = TweenPosition.Begin(bricksHolder.gameObject, 0.3f, bricksHolderIdlePos);
      tp.method = UITweener.Method.EaseIn;
      state = State.IDLE;
      // Bricks queued after the loop ended, during the 2 s wait, start a fresh popup here.
      if (nbFoundBricksInQueue > 0)
      {
        StartCoroutine(StartPopup());
      }
    }

    /// <summary>
    /// Removes the particle clone 6 s after creation.
    /// </summary>
    private IEnumerator DestroyAfterTime(GameObject _go)
    {
      yield return new WaitForSeconds(6.0f);
      GameObject.DestroyImmediate(_go);
    }

    /// <summary>
    /// Clears mainTexture on the UITextures under this popup that GetComponentsInChildren returns.
    /// </summary>
    public void CleanUp()
    {
      gameObject.GetComponentsInChildren<UITexture>().ToList().ForEach(delegate(UITexture img)
      {
        img.mainTexture = null;
      });
    }
  }
}
