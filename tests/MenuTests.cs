// Jobs 6-9: the main menu, the intro film, the level select and the level intro.
using UnityEngine;
using Xunit;
using net.cape.legoelves;
using net.cape.legoelves.view.establishingshot;
using net.cape.legoelves.view.mainmenu;
using K = net.cape.legoelves.model.Persistence.Keys;

public class MenuTests : GameTest
{
    static bool Glows(string elf) { return Go(elf).transform.FindChild("UnlockedIndicator").gameObject.activeSelf; }

    [Fact]
    public void MainMenuGlowsForUnlockedSecretsFadesMusicInAndPlayLeadsToTheIntro()
    {
        Save.AddValue(K.UNLOCKED, "SP_acorn_1"); // a secret of Farran's
        Open("MainMenu", 3f);
        Assert.True(Glows("Farran"));
        Assert.False(Glows("Naida"));
        Assert.Equal(1f, Sound.GetAudioSource("music_menu_loop").volume, 3);
        Tap("Play", 1f);
        Assert.Equal("IntroCutScene", Application.loadedLevelName);
    }

    [Fact]
    public void WebisodesAsksFirstYesOpensTheLinkNoJustCloses()
    {
        Open("MainMenu");
        TouchManager touch = Field<TouchManager>(Find<MainMenu>(), "_touchManager");
        Tap("Webisodes");
        Assert.NotNull(Go("ConfirmationPopup"));
        Assert.False(touch.IsActive);
        Tap("Play", 1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Tap("Yes", 1f);
        Assert.True(Logged("OpenURL: http://brand.example/go/185"));
        Assert.Null(Go("ConfirmationPopup"));
        Assert.True(touch.IsActive);
        Main.Instance.ReloadScene();
        Host.Run(2f);
        touch = Field<TouchManager>(Find<MainMenu>(), "_touchManager");
        Tap("Webisodes");
        Assert.NotNull(Go("ConfirmationPopup"));
        Tap("No", 1f);
        Assert.Null(Go("ConfirmationPopup"));
        Assert.True(touch.IsActive);
        Assert.Equal(1, LogCount("OpenURL"));
    }

    [Fact]
    public void IntroPlaysTheFilmThenGoesToTheMap()
    {
        Open("IntroCutScene", 3f);
        Assert.True(Logged("PlayFullScreenMovie: Cutscenes/GameIntro.mp4"));
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void MapOpensTheFirstLevelAndKeepsTheNextLocked()
    {
        Open("Map");
        Tap("Level2", 1f);
        Assert.Equal("Map", Application.loadedLevelName);
        Tap("Level1", 1f);
        Assert.Equal("EstablishingShot", Application.loadedLevelName);
        Assert.Equal(Config.Levels.LEVEL_1, EstablishingShot.LEVEL);
    }

    [Fact]
    public void MapOpensALevelAfterTheOneBeforeIsCompletedAndIgnoresTouchUnderOptions()
    {
        Save.AddValue(K.COMPLETED_LEVEL, "LEVEL_2");
        Open("Map");
        Tap("Level2", 1f);
        Assert.Equal("Map", Application.loadedLevelName);
        Tap("OptionsButton");
        Tap("Level3", 1f);
        Assert.Equal("Map", Application.loadedLevelName);
        Tap("OptionsButton");
        Tap("Level3", 1f);
        Assert.Equal("EstablishingShot", Application.loadedLevelName);
        Assert.Equal(Config.Levels.LEVEL_3, EstablishingShot.LEVEL);
    }

    [Fact]
    public void LevelIntroShowsTheElfAndTutorialFadesTheMenuMusicThenLoadsTheLevel()
    {
        Open("MainMenu");
        EstablishingShot.LEVEL = Config.Levels.LEVEL_1;
        Main.Instance.GotoScene("EstablishingShot");
        Host.Run(5f);
        Assert.NotNull(Go("Character_naida"));
        Assert.Null(Go("Character_farran"));
        Assert.Equal(1f, Find<TutorialScreen>().GetComponent<UIWidget>().alpha);
        Assert.Equal(0f, Sound.GetAudioSource("music_menu_loop").volume);
        Host.Run(4.5f);
        Assert.Equal("Level_1", Application.loadedLevelName);
        Assert.False(Sound.IsPlaying("music_menu_loop"));
    }

    [Fact]
    public void LevelIntroSkipsTheTutorialAfterTheFirstLevel()
    {
        Open("Map");
        EstablishingShot.LEVEL = Config.Levels.LEVEL_3;
        Main.Instance.GotoScene("EstablishingShot");
        Host.Run(4f);
        Assert.NotNull(Go("Character_azari"));
        Assert.Equal(0f, Find<TutorialScreen>().GetComponent<UIWidget>().alpha);
        Host.Run(1.5f);
        Assert.Equal("Level_3", Application.loadedLevelName);
    }
}
