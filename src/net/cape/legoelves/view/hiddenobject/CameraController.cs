/*
 * Drives the camera by sampling the arena's "Take 001" animation at a normalised position from 0
 * to 1. Pinch input and an eased auto-camera both change that position. While enabled, each frame
 * samples the animation and then advances the auto-camera.
 */
using UnityEngine;

namespace net.cape.legoelves.view.hiddenobject
{
  public class CameraController : MonoBehaviour
  {

    [SerializeField]
    private GameObject arena;

    private Animation anim;
    private AnimationState animState;
    private PinchController pinchController;
    private float pos;
    private float autoCamDestination;
    public bool autoCamRunning;

    /// <summary>
    /// When false, Update neither samples the animation nor advances the auto-camera; pinches still
    /// change pos.
    /// </summary>
    private bool enabled;

    private float ZOOM_SPEED = 0.5f;

    private void Start()
    {
      anim = arena.GetComponentInChildren<Animation>();
      // The animation clip, played once, is then only sampled; UpdateCamera turns the state on
      // briefly for each sample.
      animState = anim["Take 001"];

      anim.Play("Take 001");

      pinchController = GetComponentInChildren<PinchController>();
      pinchController.OnPinch += PinchReceived;

      pos = 0;
      autoCamRunning = false;
      autoCamDestination = -1;

      enabled = true;
    }

    public void SetEnabled(bool _enabled)
    {
      enabled = _enabled;
    }

    public void SetCamPosition(float _pos)
    {
      pos = _pos;     
      UpdateCamera();
    }

    public float GetCamPosition()
    {
      return pos;
    }

    /// <summary>
    /// The destination is not clamped, unlike pinch input. Update eases pos toward it until it is
    /// close.
    /// </summary>
    public void SetAutoCamDestination(float _dest)
    {
      autoCamDestination = _dest;
      autoCamRunning = true;
    }

    private void UpdateCamera()
    {
      // pos is a fraction of the clip: pos 0.5 on a 4 s clip samples t = 2 s.
      animState.time = animState.length * pos;

      // sample animation
      animState.enabled = true;
      anim.Sample();
      animState.enabled = false;
    }

    private void UpdateAutoCam()
    {
      // auto-cam
      if (autoCamRunning)
      {
        float distToTarget = autoCamDestination - pos;
        // Each frame covers a fraction min(1, 2·deltaTime) of the remaining gap, about 3.3% at 60
        // fps, so the motion slows as it nears the target.
        float speedDiv = Mathf.Min(1.0f, 2 * Time.deltaTime);
        pos += distToTarget * speedDiv;

        // disable auto-cam if close to target
        if (Mathf.Abs(distToTarget) < 0.001f)
        {
          autoCamRunning = false;
        }
      }
    }

    void Update()
    {
      if (enabled)
      {
        // update cam
        UpdateCamera();

        // update autocam
        UpdateAutoCam();
      }
    }

    void PinchReceived(float _deltaDistance)
    {
      // Pinch pixels are scaled by screen height: 200 px on a 1000 px screen times 0.5 adds 0.1 to
      // pos, clamped to 0..1.
      float deltaPropDist = _deltaDistance / Screen.height;

      pos = Mathf.Clamp01(pos + deltaPropDist*ZOOM_SPEED);
    }
  }
}
