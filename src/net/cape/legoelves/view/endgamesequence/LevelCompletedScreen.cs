/*
 * Shows the end-of-level summary for one character and level, then offers replay, map and
 * character-sheet buttons. Init must run before Show: it reads the level index and character,
 * picks per-level particles and colours, shows only that character's graphics, computes the golden
 * brick and secret counts from Persistence, and attaches the button handlers. Show starts
 * DoFancyShow, which fades in each stat block in turn, counts the numbers up from their
 * level-start values, and then reveals the buttons. Start hides the widget and every character
 * image, and Cleanup drops the image textures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using net.mivonor;
using net.cape.legoelves.view.charactersheets;
using net.cape.legoelves.model;
using utils.extensionmethods;

namespace net.cape.legoelves.view.endgamesequence
{
  public class LevelCompletedScreen : MonoBehaviour
  {
    /// <summary>
    /// The screen's own widget; Start sets its alpha to zero so nothing shows until DoFancyShow
    /// fades the whole object in.
    /// </summary>
    private UIWidget _me;

    [SerializeField]
    private UILabel _headlineLabel;

    /// <summary>
    /// Indexed by levelId, so there must be one colour per level that can reach Init.
    /// </summary>
    [SerializeField]
    private List<Color> _headlineOutlineColors;

    /// <summary>
    /// Per-level templates indexed by levelId; DoFancyShow clones the chosen one and does not play
    /// the template itself.
    /// </summary>
    [SerializeField]
    private List<ParticleSystem> _particleSystems;
    private ParticleSystem _particlesSource;

    [SerializeField]
    private UILabel _goldenBricksLabel;

    [SerializeField]
    private UILabel _numSecretsLabel;

    [SerializeField]
    private UILabel _keysLabel;
    [SerializeField]
    private UILabel _emilyLabel;

    /// <summary>
    /// Set by Init and read by DoFancyShow, so their values depend on Init having run first.
    /// </summary>
    private int numGoldenBricksFound = 0;
    private int numSecretsFound = 0;
    /// <summary>
    /// Either 0 or 1: it is 1 when EndGameSequence flags a secret found in this level, so the
    /// secrets counter can start one below the total.
    /// </summary>
    private int numSecretsUnlocked = 0;
    /// <summary>
    /// True when at least one found secret of this character has an id that occurs inside some
    /// unlocked entry; it gates the unlocked indicator at the end of the show.
    /// </summary>
    private bool hasNewSecrets = false;

    [SerializeField]
    private Touchable _replayButton;

    [SerializeField]
    private Touchable _mapButton;

    [SerializeField]
    private Touchable _charButton;

    [SerializeField]
    private UILabel _charButtonLabel;

    [SerializeField]
    private UIWidget _replayButtonContainer;

    [SerializeField]
    private UIWidget _mapButtonContainer;

    [SerializeField]
    private UIWidget _charButtonContainer;

    [SerializeField]
    private GameObject _keysContainer;
    [SerializeField]
    private GameObject _symbolsContainer;
    [SerializeField]
    private GameObject _characterImagesContainer;
    /// <summary>
    /// The "UnlockedIndicator" child under the current character's image; Init hides it, and
    /// DoFancyShow fades it in only when hasNewSecrets is set.
    /// </summary>
    private GameObject _unlockedIndicator;

    [SerializeField]
    private UIWidget _keyStatContainer;

    [SerializeField]
    private UIWidget _goldenBricksStatContainer;

    [SerializeField]
    private UIWidget _secretsStatContainer;

    [SerializeField]
    private UIWidget _badgeStatContainer;

    [SerializeField]
    private GameObject _glimmerContainer;

    /// <summary>
    /// Integer value of Config.Levels; it indexes the per-level lists and builds the scene name, so
    /// levelId 0 replays "Level_1".
    /// </summary>
    private int levelId;

    /// <summary>
    /// Every serialized per-level list needs an entry at the level index. The character's name must
    /// match a child in each container, compared without case.
    /// </summary>
    public void Init(GameCharacters.NAME currentCharacter, Config.Levels currentLevel)
    {
      levelId = (int)currentLevel;
      _particlesSource = _particleSystems[levelId];
      _headlineLabel.effectColor = _headlineOutlineColors[levelId];

      ShowCharacterSpecificGraphics(_keysContainer, currentCharacter.ToString());
      ShowCharacterSpecificGraphics(_symbolsContainer, currentCharacter.ToString());
      ShowCharacterSpecificGraphics(_characterImagesContainer, currentCharacter.ToString());
      // This relies on the character images container having a child named after the character
      // that holds an "UnlockedIndicator" child.
      _unlockedIndicator = GetUnlockedIndicator(_characterImagesContainer, currentCharacter.ToString());
      // The indicator starts transparent and inactive so that the end of DoFancyShow can activate
      // it and fade it in.
      _unlockedIndicator.GetComponentInChildren<UILabel>().alpha = 0;
      _unlockedIndicator.SetActive(false);

      // Only one of the two labels stays active: the Emily label for that character, and the keys
      // label for any other character.
      if (currentCharacter == GameCharacters.NAME.Emily)
      {
        _keysLabel.gameObject.SetActive(false);
      }
      else
      {
        _emilyLabel.gameObject.SetActive(false);
      }

      Persistence p = Persistence.Instance();

      // Counts the entries stored under the golden bricks key for this level; the second argument
      // is the level index plus one, so LEVEL index 2 passes 3.
      numGoldenBricksFound = p.GetValues(Persistence.Keys.GOLDEN_BRICKS, (int)currentLevel + 1).Length;

      string[] foundSecrets = p.GetValues(Persistence.Keys.SPECIAL_ITEMS_FOUND);
      ObjectToSecretMap map = new ObjectToSecretMap();
      List<string> allObjectsForCharacter = map.GetAllObjectIdsByCharacter(currentCharacter.ToString().ToLower());
      string[] allUnlocked = p.GetValues(Persistence.Keys.UNLOCKED);
      // Object ids are fetched with the lower-cased character name. Each id in the found list adds
      // one to numSecretsFound. Example: found ids a and b, with only b occurring inside an
      // unlocked entry, give numSecretsFound 2 and hasNewSecrets true.
      foreach (string secretObj in allObjectsForCharacter)
      {
        if (foundSecrets.Contains(secretObj))
        {
          numSecretsFound++;
          foreach (string unlocked in allUnlocked)
          {
            if (unlocked.Contains(secretObj))
            {
              hasNewSecrets = true;
              break;
            }
          }
        }
      }

      if (EndGameSequence.levelSecretItemFound)
      {
        numSecretsUnlocked = 1;
      }

      // These labels show the final totals for now; DoFancyShow overwrites them with the
      // level-start values and counts up again.
      _goldenBricksLabel.text = numGoldenBricksFound + " / 10";
      _numSecretsLabel.text = numSecretsFound + " / 5";
      _charButtonLabel.UpdateTextAndKey(currentCharacter.ToString().ToLower());

      // The replay and map buttons are hidden until the show ends. The replay handler runs
      // ReplayGame as a coroutine on this component.
      _replayButton.OnTouchDown += t => StartCoroutine(ReplayGame());
      _replayButton.gameObject.SetActive(false);
      _mapButton.OnTouchDown += delegate(Touchable t)
      {
        Main.Instance.GotoScene("Map");
      };
      _mapButton.gameObject.SetActive(false);
      _charButton.OnTouchDown += delegate(Touchable t)
      {
        CharacterSheets.SELECTED_ELF = currentCharacter;
        Main.Instance.GotoScene("CharacterSheets");
      };
    }

    /// <summary>
    /// Compares names without case. It activates each matching child and deactivates all others, so
    /// no match leaves every child off.
    /// </summary>
    private void ShowCharacterSpecificGraphics(GameObject parent, string characterName)
    {
      for (int i = 0; i < parent.transform.childCount; i++)
      {
        Transform child = parent.transform.GetChild(i);
        if (child.name.ToLower() == characterName.ToLower())
          child.gameObject.SetActive(true);
        else
          child.gameObject.SetActive(false);
      }
    }

    /// <summary>
    /// Returns the "UnlockedIndicator" child of the first child whose name matches without case,
    /// and null when no child matches.
    /// </summary>
    private GameObject GetUnlockedIndicator(GameObject parent, string characterName)
    {
      for (int i = 0; i < parent.transform.childCount; i++)
      {
        Transform child = parent.transform.GetChild(i);
        if (child.name.ToLower() == characterName.ToLower())
          return child.transform.FindChild("UnlockedIndicator").gameObject;
      }
      return null;
    }

    public void Show()
    {
      StartCoroutine(DoFancyShow());
    }

    /// <summary>
    /// Plays roughly 1 s of screen fade, then three 0.8 s stat steps plus the count-ups, then 1.6
    /// s, then four one-frame button steps. The keys stat gets the particle clone.
    /// </summary>
    private IEnumerator DoFancyShow()
    {
      Debug.Log("DoFancyShow...");

      float _statDelay = 0.8f;
      float _statAlphaSpeed = 0.15f;
      float _buttonAlphaSpeed = 0.7f;
      float _statCountDelay = 0.2f;

      // Stats and buttons are zeroed before the screen fades in, so each can appear later on its
      // own cue.
      _keyStatContainer.alpha = 0;
      _goldenBricksStatContainer.alpha = 0;
      _secretsStatContainer.alpha = 0;
      _badgeStatContainer.alpha = 0;
      _charButtonContainer.alpha = 0;
      _replayButtonContainer.alpha = 0;
      _mapButtonContainer.alpha = 0;

      TweenAlpha.Begin(gameObject, 0.7f, 1f);
      yield return new WaitForSeconds(1f);

      TweenAlpha.Begin(_keyStatContainer.gameObject, _statAlphaSpeed, 1);
      SoundManager.instance.PlaySound("fx_button_short");
      // The particle clone sits at the keys container's origin with unit scale and stays alive
      // until the last line of this coroutine.
      ParticleSystem _ps = (ParticleSystem)GameObject.Instantiate(_particlesSource);
      _ps.transform.parent = _keysContainer.transform;
      _ps.transform.localPosition = Vector3.zero;
      _ps.transform.localScale = Vector3.one;
      yield return new WaitForSeconds(_statDelay);

      // The count runs from the value at level start up to the stored total. Example: 3 at start
      // and 5 stored shows "3 / 10", then after 0.8 s ticks to 4 and 5, 0.2 s apart, with a pop
      // sound each.
      int _gbCount = EndGameSequence.levelStartGoldenBricksCollected;
      _goldenBricksLabel.text = _gbCount + " / 10";
      TweenAlpha.Begin(_goldenBricksStatContainer.gameObject, _statAlphaSpeed, 1);
      SoundManager.instance.PlaySound("fx_button_short");
      if (_gbCount < numGoldenBricksFound)
      {
        yield return new WaitForSeconds(_statDelay);
        while (_gbCount < numGoldenBricksFound)
        {
          yield return new WaitForSeconds(_statCountDelay);
          _gbCount++;
          _goldenBricksLabel.text = _gbCount + " / 10";
          SoundManager.instance.PlaySound("fx_item_pop_in_1");
        }
      }
      yield return new WaitForSeconds(_statDelay);

      // It starts one below the total when this level found a secret. Example: 3 found with
      // numSecretsUnlocked 1 shows "2 / 5", then ticks once to 3. With 0 it skips the count and
      // its delay.
      int _secretsCount = numSecretsFound - numSecretsUnlocked;
      _numSecretsLabel.text = _secretsCount + " / 5";
      TweenAlpha.Begin(_secretsStatContainer.gameObject, _statAlphaSpeed, 1);
      SoundManager.instance.PlaySound("fx_button_short");
      if (_secretsCount < numSecretsFound)
      {
        yield return new WaitForSeconds(_statDelay);
        while (_secretsCount < numSecretsFound)
        {
          yield return new WaitForSeconds(_statCountDelay);
          _secretsCount++;
          _numSecretsLabel.text = _secretsCount + " / 5";
          SoundManager.instance.PlaySound("fx_item_pop_in_1");
        }
      }

      yield return new WaitForSeconds(_statDelay);
      TweenAlpha.Begin(_badgeStatContainer.gameObject, _statAlphaSpeed, 1);
      SoundManager.instance.PlaySound("fx_button_short");

      yield return new WaitForSeconds(1.6f);

      // Init deactivated only the replay and map buttons; the character button stays active, so
      // only its container fade is needed.
      _replayButton.gameObject.SetActive(true);
      _mapButton.gameObject.SetActive(true);

      // A frame passes between each fade start, so the containers appear slightly staggered.
      yield return null;

      TweenAlpha.Begin(_replayButtonContainer.gameObject, _buttonAlphaSpeed, 1);

      yield return null;

      TweenAlpha.Begin(_mapButtonContainer.gameObject, _buttonAlphaSpeed, 1);

      yield return null;

      TweenAlpha.Begin(_charButtonContainer.gameObject, _buttonAlphaSpeed, 1);

      yield return null;

      if (hasNewSecrets)
      {
        _unlockedIndicator.SetActive(true);
        TweenAlpha.Begin(_unlockedIndicator, _buttonAlphaSpeed, 1);
      }

      // Removes the keys particle clone when the sequence ends.
      GameObject.DestroyImmediate(_ps.gameObject);
    }

    private void Start()
    {
      _me = GetComponent<UIWidget>();
      _me.alpha = 0;
      // A name that matches no child turns every character image off until Init activates one.
      ShowCharacterSpecificGraphics(_characterImagesContainer, "noone");
    }

    /// <summary>
    /// Fades out the screen over 0.7 s and, if the menu loop is playing, brings its volume to 0 at
    /// pitch 1 over the same time. It then stops the music and loads the current level again.
    /// </summary>
    private IEnumerator ReplayGame()
    {
      // Stops the buttons, this one too, from acting during the fade-out.
      _replayButton.collider.enabled = false;
      _mapButton.collider.enabled = false;
      _charButton.collider.enabled = false;
      TweenAlpha.Begin(gameObject, 0.7f, 0f);
      if (SoundManager.instance.IsPlaying("music_menu_loop"))
      {
        AudioSource audioSrc = SoundManager.instance.GetAudioSource("music_menu_loop");
        iTween.AudioTo(audioSrc.gameObject, 0.0f, 1f, 0.7f);
      }
      yield return new WaitForSeconds(0.7f);
      SoundManager.instance.StopSound("music_menu_loop");
      Main.Instance.GotoScene("Level_" + (levelId + 1));
    }

    /// <summary>
    /// Clears mainTexture on every UITexture under the character images container, inactive
    /// children excluded, since the search uses GetComponentsInChildren's default.
    /// </summary>
    public void Cleanup()
    {
      _characterImagesContainer.GetComponentsInChildren<UITexture>().ToList().ForEach(delegate(UITexture img)
      {
        img.mainTexture = null;
      });
    }
  }
}
