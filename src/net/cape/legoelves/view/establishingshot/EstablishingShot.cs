/*
 * Shows the establishing shot for the level in the static LEVEL, then loads that level's scene.
 * Start activates only the matching character panel. StartScene runs GotoGame: a 2 s pause, a fade
 * of the menu music if it is playing, the tutorial on level 1, and finally the level load.
 * TearDownScene releases the panel and tutorial textures and stops the menu music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace net.cape.legoelves.view.establishingshot
{
  public class EstablishingShot : SceneBase
  {

    [SerializeField]
    private TutorialScreen _tutorialScreen;

    // List of all the sub-widgets with different elves on them
    [SerializeField]
    private List<EstablishingCharacter> _characters = new List<EstablishingCharacter>();

    /// <summary>
    /// Start reads this value, so it must be set before the scene starts; the scene loaded is
    /// "Level_" plus its integer value plus one.
    /// </summary>
    public static Config.Levels LEVEL = Config.Levels.LEVEL_1;
    private EstablishingCharacter _currentCharacter;

    private void Start()
    {
      foreach (EstablishingCharacter ch in _characters)
      {
        // With several panels for the same level, the last one becomes current; with none,
        // _currentCharacter stays null.
        if (ch.Level == LEVEL)
        {
          ch.gameObject.SetActive(true);
          _currentCharacter = ch;
        }
        else
          ch.gameObject.SetActive(false);
      }
    }

    public override void StartScene()
    {
      base.StartScene();
      StartCoroutine(GotoGame());
    }

    public override void TearDownScene()
    {
      base.TearDownScene();
      _currentCharacter.Cleanup();
      _tutorialScreen.Cleanup();
      mivonor.SoundManager.instance.StopSound("music_menu_loop");
    }

    private IEnumerator GotoGame()
    {
      yield return new WaitForSeconds(2f);

      if (mivonor.SoundManager.instance.IsPlaying("music_menu_loop"))
      {
        AudioSource audioSrc = mivonor.SoundManager.instance.GetAudioSource("music_menu_loop");
        iTween.AudioTo(audioSrc.gameObject, 0.0f, 1f, 1f);
      }
      
      // Level 1 shows the tutorial and waits 5 s; every other level waits 1 s, which covers the 1
      // s music fade.
      if (LEVEL == Config.Levels.LEVEL_1)
      {
        _tutorialScreen.Show();
        yield return new WaitForSeconds(5f);
      }
      else
      {
        yield return new WaitForSeconds(1f);
      }

      int level = (int)LEVEL + 1;
      Main.Instance.GotoScene("Level_" + level);
    }
  }
}
