/*
 * Tutorial overlay for the first level: Start makes it transparent, and Show fades it in over 0.7
 * s. Animate would ping-pong the drag hand 100 units up over 2 s. Cleanup clears all four hand and
 * gesture textures.
 */
using UnityEngine;

namespace net.cape.legoelves.view.establishingshot
{
  public class TutorialScreen : MonoBehaviour
  {

    private UIWidget _me;

    [SerializeField]
    private UITexture _dragHand;
    [SerializeField]
    private UITexture _tapHand;
    [SerializeField]
    private UITexture _dragGesture;
    [SerializeField]
    private UITexture _tapGesture;

    // Use this for initialization
    void Start()
    {
      _me = GetComponent<UIWidget>();
      _me.alpha = 0;
    }

    // Animate in
    public void Show()
    {
      TweenAlpha.Begin(gameObject, 0.7f, 1f);
    }

    private void Animate()
    {
      // The target is the hand's current local position raised by 100 on y; PingPong makes the
      // tween keep swinging back and forth.
      TweenPosition tp = TweenPosition.Begin(_dragHand.gameObject, 2, new Vector3(_dragHand.gameObject.transform.localPosition.x, _dragHand.gameObject.transform.localPosition.y + 100, _dragHand.gameObject.transform.localPosition.z));
      tp.style = UITweener.Style.PingPong;
    }

    public void Cleanup()
    {
      _dragHand.mainTexture = null;
      _tapHand.mainTexture = null;
      _dragGesture.mainTexture = null;
      _tapGesture.mainTexture = null;
    }
  }
}
