/*
 * Per-object colours in the inspector, defaulting to white and grey.
 */
using UnityEngine;

namespace net.cape.legoelves.view.hiddenobject
{
  public class HiddenItemSettings : MonoBehaviour
  {
    public Color mainColor = Color.white;
    public Color emmesiveColor = Color.grey;
  }
}
