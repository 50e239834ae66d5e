/*
 * Holds one level's establishing-shot panel: its level is fixed in the inspector and read through
 * Level, and Cleanup nulls both texture fields.
 */
using UnityEngine;

namespace net.cape.legoelves.view.establishingshot
{
  public class EstablishingCharacter : MonoBehaviour
  {
    [SerializeField]
    private UITexture _bgImage;

    [SerializeField]
    private UITexture _characterImage;

    [SerializeField]
    private Config.Levels _levelName;

    public Config.Levels Level
    {
      get
      {
        return _levelName;
      }
    }

    public void Cleanup()
    {
      _bgImage = null;
      _characterImage = null;
    }
  }
}
