// Jobs 10 and 11: the hidden-object level and its zoom, with its golden bricks, hint and exit popup.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using net.cape.legoelves;
using net.cape.legoelves.model;
using net.cape.legoelves.puzzle;
using net.cape.legoelves.view.endgamesequence;
using net.cape.legoelves.view.hiddenobject;
using K = net.cape.legoelves.model.Persistence.Keys;

public class LevelTests : GameTest
{
    // Level n entered through Main (from the map), run until its intro is over.
    static HiddenObjectGame Level(int n)
    {
        Open("Map");
        Main.Instance.GotoScene("Level_" + n);
        Host.Run(7f);
        return Find<HiddenObjectGame>();
    }

    static List<HiddenItem> ToFind(HiddenObjectGame game) { return Field<List<HiddenItem>>(game, "itemsToFind"); }
    static int InStatusbar() { return Enumerable.Range(0, 5).Count(i => Go("ItemHolder" + i).transform.FindChild("Item").gameObject.activeSelf); }

    [Fact]
    public void LevelHidesTenItemsWithOneSecretAndEndsWithThePuzzle()
    {
        List<HiddenItem> toFind = ToFind(Level(1));
        Assert.True(Logged("Flurry logEvent: LevelStarted LEVEL_1"));
        Assert.Equal(10, toFind.Select(i => i.id).Distinct().Count());
        List<string> secrets = new ObjectToSecretMap().SecretsNotFound("naida");
        string secret = toFind.Single(i => secrets.Contains(i.id)).id;
        Assert.Equal(5, InStatusbar());
        for (int n = 0; n < 10 && toFind.Count > 0; n++)
        {
            Tap(toFind[0].id, 2f);
            Assert.Equal(System.Math.Min(5, toFind.Count), InStatusbar()); // refilled while items are left
        }
        Assert.Empty(toFind);
        Assert.Equal(new[] { secret }, Save.GetValues(K.SPECIAL_ITEMS_FOUND));
        Assert.Equal(new[] { secret }, Save.GetValues(K.UNLOCKED));
        Host.Run(5f);
        Assert.NotNull(Find<PuzzleGame>());
        Assert.Equal("Level_1", Application.loadedLevelName);
        Assert.Equal(1f, Find<CameraController>().GetCamPosition(), 2);
        Assert.False(Save.IsNewUser);
    }

    [Fact]
    public void DragAndPinchMoveTheCameraAlongTheArenaAndTheAmbienceFollows()
    {
        Level(1);
        CameraController cam = Find<CameraController>();
        Assert.Equal(0f, cam.GetCamPosition(), 2); // the intro eased it from 1 to 0
        Example.Program.Drag("512,200", "512,400");
        Host.Run(0.2f);
        float pos = cam.GetCamPosition();
        Assert.InRange(pos, 0.1f, 0.3f);
        Assert.Equal(3 * pos, Go("ArenaCamera").transform.localPosition.y, 2);
        Assert.Equal(0.1f + 0.9f * pos, Sound.GetAudioSource("ambience_away_IZ").volume, 2);
        Assert.Equal(1f - 0.9f * pos, Sound.GetAudioSource("ambience_front_IZ").volume, 2);
        Touch Finger(int id, float x) { return new Touch { fingerId = id, position = new Vector2(x, 384), phase = TouchPhase.Moved }; }
        Host.SetTouches(Finger(0, 400), Finger(1, 624));
        Host.Tick();
        Host.SetTouches(Finger(0, 350), Finger(1, 674));
        Host.Tick();
        Host.SetTouches();
        Host.Tick();
        Assert.True(cam.GetCamPosition() > pos + 0.1f);
        cam.SetAutoCamDestination(0.5f);
        Host.Run(5f);
        Assert.False(cam.autoCamRunning);
        Assert.Equal(0.5f, cam.GetCamPosition(), 2);
    }

    [Fact]
    public void GoldenBricksAreSavedPerLevelCountedOnceAndGoneOnTheNextVisit()
    {
        Save.AddValue(K.GOLDEN_BRICKS, 1, "Golden0"); // found on an earlier visit
        Level(1);
        Assert.Null(Go("Golden0"));
        Assert.Equal(1, EndGameSequence.levelStartGoldenBricksCollected);
        UILabel label = Go("BricksLabel").GetComponent<UILabel>();
        Assert.Equal("1/10", label.text);
        Tap("Golden1", 0.2f);
        Tap("Golden2", 3f); // found while the popup counts the first
        Assert.Equal("3/10", label.text);
        Assert.Equal(new[] { "Golden0", "Golden1", "Golden2" }, Save.GetValues(K.GOLDEN_BRICKS, 1));
        Assert.Empty(Save.GetValues(K.GOLDEN_BRICKS, 2));
        Host.Run(2f);
        Assert.Equal(GoldenBrickPopup.State.IDLE, Find<GoldenBrickPopup>().state);
    }

    [Fact]
    public void HintShowsTheElfMovesTheCameraToTheItemAndTrailsItUntilThePlayerPresses()
    {
        HiddenObjectGame game = Level(1);
        HiddenItem first = ToFind(game)[0];
        Tap("HintButton");
        Assert.NotNull(Go("Naida"));
        Host.Run(5.5f);
        Assert.Equal(first.hintCamPos, Find<CameraController>().GetCamPosition(), 2);
        Assert.Null(Go("Naida"));
        Assert.NotNull(Find<HintController>());
        Tap("10,10");
        Assert.Null(Find<HintController>());
    }

    [Fact]
    public void MapButtonAsksBeforeLeavingTheLevel()
    {
        HiddenObjectGame game = Level(1);
        TouchManager touch = Field<TouchManager>(game, "touchManager");
        Tap("MapButton");
        Assert.NotNull(Go("ExitPopup"));
        Assert.False(touch.IsActive);
        Tap("No", 1f);
        Assert.Null(Go("ExitPopup"));
        Assert.True(touch.IsActive);
        Tap("MapButton");
        Tap("Yes", 2f);
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.False(Sound.IsPlaying("music_gameplay"));
    }
}
