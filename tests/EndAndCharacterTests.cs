// Jobs 15 and 16: the level end and the character pages.
using System.Linq;
using UnityEngine;
using Xunit;
using net.cape.legoelves;
using net.cape.legoelves.view.charactersheets;
using net.cape.legoelves.view.endgamesequence;
using K = net.cape.legoelves.model.Persistence.Keys;

/// <summary>
/// Each test seeds saved values through Save, opens a scene and drives it with Host.Run and Tap. It
/// then checks label texts, saved keys, log lines and the loaded scene name.
/// </summary>
public class EndAndCharacterTests : GameTest
{
    // The level end for a level, entered through Main, run until its results screen has shown everything.
    static void LevelEnd(Config.Levels level)
    {
        // This is set before the scene change because the end sequence is entered by scene name
        // only, so the level reaches it through this static field.
        EndGameSequence.LEVEL = level;
        // The map is opened first so that Main.Instance exists to perform the scene change, the
        // same way a player would arrive from the map.
        Open("Map");
        Main.Instance.GotoScene("GameEndSequence");
        Host.Run(11f);
    }

    static string Text(string label) { return Go(label).GetComponent<UILabel>().text; }

    [Fact]
    public void LevelEndPlaysTheFilmRecordsTheLevelCountsUpAndReplays()
    {
        // Two golden bricks are saved in total, which the brick label below must show as "2 / 10".
        // Together with the start count of 1, this means one brick is new.
        Save.AddValue(K.GOLDEN_BRICKS, 1, "Golden0");
        Save.AddValue(K.GOLDEN_BRICKS, 1, "Golden5");
        // The pearl is saved as both found and unlocked, so it counts as the one secret ("1 / 5")
        // and comes before LEVEL_1 in UNLOCKED. That order shows the finished level is appended
        // after it.
        Save.AddValue(K.SPECIAL_ITEMS_FOUND, "IZ_pearl_1");
        Save.AddValue(K.UNLOCKED, "IZ_pearl_1");
        EndGameSequence.levelStartGoldenBricksCollected = 1; // as the level found them: one before, one new
        EndGameSequence.levelSecretItemFound = true;
        LevelEnd(Config.Levels.LEVEL_1);
        Assert.True(Logged("PlayFullScreenMovie: Cutscenes/IZ_Gesture_3.mp4"));
        Assert.True(Logged("Flurry logEvent: LevelComplete LEVEL_1"));
        Assert.Equal(new[] { "LEVEL_1" }, Save.GetValues(K.COMPLETED_LEVEL));
        Assert.Equal(new[] { "IZ_pearl_1", "LEVEL_1" }, Save.GetValues(K.UNLOCKED));
        Assert.Equal("2 / 10", Text("GoldenBricksLabel"));
        Assert.Equal("1 / 5", Text("SecretsLabel"));
        Assert.True(Go("CharacterImages").transform.FindChild("Naida").FindChild("UnlockedIndicator").gameObject.activeSelf);
        Assert.Equal(1f, Field<UIWidget>(Find<LevelCompletedScreen>(), "_charButtonContainer").alpha); // faded in with the other buttons
        // Replay reloads the level that was just finished, so the scene name becomes Level_1.
        Tap("Replay", 2f);
        Assert.Equal("Level_1", Application.loadedLevelName);
    }

    [Fact]
    public void LevelEndOnReplayRecordsNothingNewAndItsCharacterPageLeadsBackToTheMap()
    {
        // LEVEL_2 is already completed, so its level end counts as a replay: COMPLETED_LEVEL must
        // stay unchanged and UNLOCKED must stay empty.
        Save.AddValue(K.COMPLETED_LEVEL, "LEVEL_1");
        Save.AddValue(K.COMPLETED_LEVEL, "LEVEL_2");
        LevelEnd(Config.Levels.LEVEL_2);
        Assert.Equal(new[] { "LEVEL_1", "LEVEL_2" }, Save.GetValues(K.COMPLETED_LEVEL));
        Assert.Empty(Save.GetValues(K.UNLOCKED));
        // The character button on this level end selects the elf for LEVEL_2, Farran, and opens
        // that elf's page.
        Tap("Character", 1.5f);
        Assert.Equal(GameCharacters.NAME.Farran, CharacterSheets.SELECTED_ELF);
        Assert.NotNull(Go("Farran"));
        // Continue from a page reached through a level end leads to Map, whereas the page reached
        // from the main menu in the last test leads back to MainMenu.
        Tap("Continue", 1.5f);
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.False(Logged("[Persistence ERROR]")); // a replay must not try to record the level again
    }

    /// <summary>
    /// Returns the world positions of every particle system whose name starts with MagicEffect. The
    /// callers use Single, so they also assert that exactly one trail exists at that moment.
    /// </summary>
    static Vector3[] MagicEffects()
    {
        return Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name.StartsWith("MagicEffect")).Select(p => p.transform.position).ToArray();
    }

    [Fact]
    public void CharacterPageOpensFoundFactsTogglesTheirPopupRunsTheTrailAndContinuesToTheMenu()
    {
        Save.AddValue(K.SPECIAL_ITEMS_FOUND, "SP_acorn_1"); // Farran's first fact
        Save.AddValue(K.UNLOCKED, "SP_acorn_1");
        Open("MainMenu");
        // Tapping the elf on the main menu opens CharacterSheets with only that elf present, which
        // the Naida check below confirms.
        Tap("Farran", 1.5f);
        Assert.Equal("CharacterSheets", Application.loadedLevelName);
        Assert.NotNull(Go("Farran"));
        Assert.Null(Go("Naida"));
        Assert.Empty(Save.GetValues(K.UNLOCKED)); // seen: no longer new
        Host.Run(2.5f); // the new fact animates from black to white
        FactItem fact1 = Go("Fact1").GetComponent<FactItem>(), fact2 = Go("Fact2").GetComponent<FactItem>();
        // A found fact ends near white (red above 0.99) and a fact not yet found stays dark (red
        // below 0.2).
        Assert.True(fact1.IsOpen && fact1.GetComponent<UISprite>().color.r > 0.99f);
        Assert.True(!fact2.IsOpen && fact2.GetComponent<UISprite>().color.r < 0.2f);
        UIWidget popup = Find<FactPopup>().GetComponent<UIWidget>();
        // Tapping the same fact twice toggles the popup, with alpha going from 1 to 0.
        Tap("Fact1");
        Assert.Equal(1f, popup.alpha, 2);
        Assert.Equal("Forest friend", Text("Title"));
        Assert.Equal(Localization.Get("farran_fact_1"), Text("Text"));
        Tap("Fact1");
        Assert.Equal(0f, popup.alpha, 2);
        // Tapping a fact that has not been found leaves the popup closed.
        Tap("Fact2");
        Assert.Equal(0f, popup.alpha, 2);
        Assert.True(MagicEffects().Single().x > 40300); // the first trail ran left to right
        // After 3.5 more seconds the single effect has moved below x 39700, having been above
        // 40300 before, which shows that the next trail runs the other way.
        Host.Run(3.5f);
        Assert.True(MagicEffects().Single().x < 39700); // and the next one back
        Tap("Continue", 1.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
