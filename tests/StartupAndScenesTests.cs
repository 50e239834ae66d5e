// Jobs 1-4: the start at the loader, Main's scene changes, the first-launch settings and the options popup.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using net.cape.legoelves;
using net.cape.legoelves.view.mainmenu;
using net.mivonor;

public class StartupAndScenesTests : GameTest
{
    /// <summary>
    /// Each row sets the new-user flag and names the first scene after the loader, which must still
    /// be showing at 0.9 seconds and gone by 1.2.
    /// </summary>
    [Theory]
    [InlineData(true, "IntroCutScene")]
    [InlineData(false, "MainMenu")]
    public void LoaderGoesToTheIntroForANewUserAndToTheMenuForAReturningOne(bool newUser, string first)
    {
        // Set before the loader scene opens, so its choice of next scene sees this value.
        Save.IsNewUser = newUser;
        Application.LoadLevel("ObbLoader");
        Host.Run(0.9f);
        Assert.Equal("ObbLoader", Application.loadedLevelName);
        Host.Run(0.3f);
        Assert.Equal(first, Application.loadedLevelName);
    }

    [Fact]
    public void LoaderOnAndroidFetchesTheExpansionFileAndWaitsForIt()
    {
        // A new empty folder, so no expansion file exists yet and the loader has to keep waiting.
        string folder = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
        Environment.SetEnvironmentVariable("GAME_OBB_FOLDER", folder);
        Application.LoadLevel("ObbLoader");
        Host.Run(3f);
        Assert.Equal("ObbLoader", Application.loadedLevelName);
        Assert.True(Logged("FetchOBB"));
        // Creating a file under the expected name lets the loader continue, and an empty file is
        // enough.
        File.WriteAllText(Path.Combine(folder, "main.1.net.cape.legoelves.obb"), "");
        Host.Run(1.2f);
        Assert.Equal("IntroCutScene", Application.loadedLevelName);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void MainCoversChangesRecordsHistoryShowsOptionsAndStartsAfterTheFade()
    {
        Open("IntroCutScene", 1.2f);
        Assert.NotNull(Go("Cover")); // fading out
        Assert.Null(Go("OptionsPopup")); // the sitemap gives the intro no options button
        Assert.False(Logged("PlayFullScreenMovie")); // the scene starts once the cover has faded out
        Host.Run(2f); // the film, then on to the map
        Assert.True(Logged("PlayFullScreenMovie"));
        Assert.Null(Go("Cover"));
        Assert.NotNull(Go("OptionsPopup"));
        Main main = Main.Instance;
        // The history check below shows that this request is the only one kept.
        main.GotoScene("MainMenu");
        main.GotoScene("IntroCutScene"); // dropped: a change is under way
        Host.Run(0.5f);
        Assert.NotNull(Go("Cover"));
        // While the cover fades back in, Map is still the loaded level. The swap to MainMenu comes
        // after it.
        Assert.Equal("Map", Application.loadedLevelName);
        Host.Run(0.4f);
        Assert.Equal("MainMenu", main.CurrentSceneName);
        // Menu music starts only once the new cover has faded out, some time between 0.9 and 1.6
        // seconds after the request.
        Assert.False(Sound.IsPlaying("music_menu_loop"));
        Host.Run(0.7f);
        Assert.True(Sound.IsPlaying("music_menu_loop"));
        MainMenu menu = Find<MainMenu>();
        // Reloading builds a new MainMenu. Unity's == treats the destroyed old one as null, which
        // is why the old reference is compared to null.
        main.ReloadScene();
        Host.Run(1.5f);
        Assert.True(menu == null && Find<MainMenu>() != null);
        // The reload adds a second MainMenu entry, and the dropped intro request adds nothing.
        Assert.Equal(new[] { "IntroCutScene", "Map", "MainMenu", "MainMenu" }, main.NavigationHistory);
        Application.LoadLevelAdditive("Loader"); // the start scene once more: its Main goes, the first stays
        Host.Run(2f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Main>());
        Assert.Same(main, Main.Instance);
        // The session is started once, so the duplicate Main sends no second start.
        Assert.Equal(1, LogCount("Flurry onStartSession"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void FirstLaunchSavesAKnownLanguageAndAppliesTheSoundSwitches()
    {
        Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", "Dutch"); // not in Localization.csv
        // Music is switched off before the first launch, so only the music category reads zero
        // afterwards.
        Save.MusicEnabled = false;
        Open("MainMenu");
        Assert.True(Save.HasLocale());
        // An unknown system language falls back to English and is saved, so later launches find a
        // locale.
        Assert.Equal("English", Save.Locale);
        Assert.Equal("English", Localization.language);
        Assert.Equal(0f, VolumeController.instance.GetCategoryVolume("music"));
        Assert.Equal(1f, VolumeController.instance.GetCategoryVolume("effect"));
    }

    [Fact]
    public void OptionsOpenOverTheSceneBlockItsTouchAndSwitchTheSoundAtOnce()
    {
        Open("MainMenu", 3f);
        // The scene's private touch manager is read directly, so the test can see the popup turn
        // it off and on.
        TouchManager touch = Field<TouchManager>(Find<MainMenu>(), "_touchManager");
        AudioSource music = Sound.GetAudioSource("music_menu_loop");
        Tap("OptionsButton");
        Assert.NotNull(Go("OptionsPanel"));
        Assert.False(touch.IsActive);
        // Play is covered by the open panel, so after a full second the scene is still MainMenu.
        Tap("Play", 1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Tap("MusicSwitch");
        Tap("EffectsSwitch");
        Assert.False(Save.MusicEnabled);
        Assert.False(Save.EffectsEnabled);
        // The switches act at once: the save flags and the volumes change without the panel being
        // closed.
        Assert.Equal(0f, music.volume);
        Assert.Equal(0f, VolumeController.instance.GetCategoryVolume("effect"));
        Tap("MusicSwitch");
        Assert.True(Save.MusicEnabled);
        Assert.Equal(1f, music.volume);
        // A second tap on the same button closes the panel and gives touch back to the scene.
        Tap("OptionsButton");
        Assert.Null(Go("OptionsPanel"));
        Assert.True(touch.IsActive);
    }
}
