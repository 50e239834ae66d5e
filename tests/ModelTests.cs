// Jobs 5, 19, 20: the sitemap, the save data and the secret map, and the rules they keep.
using UnityEngine;
using Xunit;
using net.cape.legoelves.model;
using K = net.cape.legoelves.model.Persistence.Keys;

public class ModelTests : GameTest
{
    [Fact]
    public void SiteMapGivesTheFlowAliasesAndOptionsFlags()
    {
        SiteMap map = new GameObject("Map").AddComponent<SiteMap>();
        map.LoadMap("data/sitemap");
        Assert.Equal(new[] { "MainMenu", "IntroCutScene", "Map", "CharacterSheets", "EstablishingShot",
            "Level_1", "Level_2", "Level_3", "Level_4", "Level_5", "GameEndSequence" }, map.GetSceneNames());
        Assert.Equal("Map", map.GetNextSceneName("IntroCutScene"));
        Assert.Equal("MainMenu", map.GetNextSceneName("GameEndSequence"));
        Assert.Equal("IntroCutScene", map.GetPreviousSceneName("Map"));
        Assert.Null(map.GetPreviousSceneName("MainMenu"));
        Assert.Equal("Level 3", map.GetAnalyticsAlias("Level_3"));
        Assert.True(map.HasOptionsMenu("Map"));
        Assert.False(map.HasOptionsMenu("IntroCutScene"));
        Assert.ThrowsAny<System.Exception>(() => map.GetNextSceneName("Nowhere"));
    }

    [Fact]
    public void SaveDataKeepsLevelListsApartAndSurvivesARestart()
    {
        Assert.True(Save.IsNewUser);
        Save.AddValue(K.GOLDEN_BRICKS, 3, "Golden0");
        Save.AddValue(K.GOLDEN_BRICKS, 3, "Golden4");
        Save.AddValue(K.COMPLETED_LEVEL, "LEVEL_1");
        Save.IsNewUser = false;
        Host.Reset(); // the program starts again on the same PlayerPrefs file
        Assert.Equal(new[] { "Golden0", "Golden4" }, Save.GetValues(K.GOLDEN_BRICKS, 3));
        Assert.Empty(Save.GetValues(K.GOLDEN_BRICKS, 2));
        Assert.Equal(new[] { "LEVEL_1" }, Save.GetValues(K.COMPLETED_LEVEL));
        Assert.False(Save.IsNewUser);
    }

    [Fact]
    public void SaveDataRefusesDelimiterDuplicatesWrongKeysAndDeletesOutsideUnlocked()
    {
        Save.AddValue(K.UNLOCKED, "a|b");
        Save.AddValue(K.UNLOCKED, "IZ_shell_1");
        Save.AddValue(K.UNLOCKED, "IZ_shell_1");
        Save.AddValue(K.UNLOCKED, "IZ_pearl_1");
        Assert.Equal(new[] { "IZ_shell_1", "IZ_pearl_1" }, Save.GetValues(K.UNLOCKED));
        Assert.Equal(2, LogCount("[Persistence ERROR] Entry"));

        Save.AddValue(K.COMPLETED_LEVEL, "LEVEL_1");
        Assert.False(Save.DeleteValue(K.COMPLETED_LEVEL, "LEVEL_1"));
        Assert.Equal(new[] { "LEVEL_1" }, Save.GetValues(K.COMPLETED_LEVEL));
        Assert.True(Save.DeleteValue(K.UNLOCKED, "IZ_shell_1"));
        Assert.Equal(new[] { "IZ_pearl_1" }, Save.GetValues(K.UNLOCKED));

        Save.AddValue(K.GOLDEN_BRICKS, "Golden1"); // level lists need a level
        Assert.Null(Save.GetValues(K.GOLDEN_BRICKS));
        Assert.Null(Save.GetValues(K.MUSIC_VOLUME));
        Assert.False(PlayerPrefs.HasKey("GOLDEN_BRICKS"));
        Assert.Equal(3, LogCount("Invalid method for"));
    }

    [Fact]
    public void ClearAllDropsProgressButKeepsTheSettings()
    {
        Save.Locale = "German";
        Save.MusicEnabled = false;
        Save.EffectsEnabled = false;
        Save.IsNewUser = false;
        for (int level = 1; level <= 5; level++) Save.AddValue(K.GOLDEN_BRICKS, level, "Golden0");
        Save.AddValue(K.SPECIAL_ITEMS_FOUND, "IZ_shell_1");
        Save.AddValue(K.COMPLETED_LEVEL, "LEVEL_1");
        Save.AddValue(K.UNLOCKED, "LEVEL_1");
        Save.ClearAll();
        for (int level = 1; level <= 5; level++) Assert.Empty(Save.GetValues(K.GOLDEN_BRICKS, level));
        Assert.Empty(Save.GetValues(K.SPECIAL_ITEMS_FOUND));
        Assert.Empty(Save.GetValues(K.COMPLETED_LEVEL));
        Assert.Empty(Save.GetValues(K.UNLOCKED));
        Assert.True(Save.IsNewUser);
        Assert.Equal("German", Save.Locale);
        Assert.False(Save.MusicEnabled);
        Assert.False(Save.EffectsEnabled);
    }

    [Fact]
    public void SecretMapGivesSecretsPerElfAndWhatAnObjectUnlocks()
    {
        ObjectToSecretMap map = new ObjectToSecretMap();
        Assert.Equal(5, map.SecretsNotFound("naida").Count);
        Save.AddValue(K.SPECIAL_ITEMS_FOUND, "IZ_shell_1");
        Assert.Equal(new[] { "IZ_shell_2", "IZ_pearl_1", "IZ_starfish_1", "IZ_coral_1" }, map.SecretsNotFound("naida"));
        ObjectSecret s = map.UnlocksSecret("IZ_pearl_1");
        Assert.Equal(("IZ_pearl_1", "naida", 3), (s.Id, s.CharacterName, s.SecretIndex));
        Assert.Equal("naida", map.UnlocksSecret("IZ_pearl_1", "naida").CharacterName);
        Assert.Equal(5, map.GetAllObjectIdsByCharacter("naida").Count);
    }

    [Fact]
    public void SecretMapFiltersByExactIdAndElf()
    {
        ObjectToSecretMap map = new ObjectToSecretMap();
        Save.AddValue(K.SPECIAL_ITEMS_FOUND, "SP_acorn_1");
        Save.AddValue(K.SPECIAL_ITEMS_FOUND, "iz_shell_1"); // not the id's spelling
        Assert.Equal(5, map.SecretsNotFound("naida").Count);
        Assert.Equal(4, map.SecretsNotFound("farran").Count);
        Assert.Null(map.UnlocksSecret("IZ_pearl_1", "farran"));
        Assert.Null(map.UnlocksSecret("IZ_fish_1"));
        Assert.Empty(map.SecretsNotFound("Naida"));
        Assert.Empty(map.GetAllObjectIdsByCharacter("nobody"));
        Assert.Contains("SP_acorn_1", map.GetAllObjectIdsByCharacter("farran"));
    }
}
