// Jobs 17, 18, 21, 22: sound, the sound test screen, touch input and analytics, and the rules they keep.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Example;
using net.mivonor;

public class SoundTouchAnalyticsTests : GameTest
{
    static AudioClip Clip(string id) { return Sound.GetAllAudioClips().First(c => c.name == id); }

    static UIPlaySoundManagerSound SoundButton(string name, string clip)
    {
        UISprite w = Build.Widget<UISprite>(name, Build.UiRoot("UIRoot_" + name, 50000), -400, 300, 100, 100, true);
        UIPlaySoundManagerSound s = w.gameObject.AddComponent<UIPlaySoundManagerSound>();
        s.audioClip = Clip(clip);
        return s;
    }

    [Fact]
    public void SoundsComeFromTheSceneContainerPlayLoopStopAndFollowTheirCategory()
    {
        Open("Map");
        Tap("OptionsButton", 0f); // NGUI's play-sound component on the button
        Assert.True(Sound.IsPlaying("fx_button_short"));
        Application.LoadLevel("tmpSoundTest1");
        Host.Tick();
        VolumeController.instance.SetCategoryVolume("music", 0.5f);
        AudioSource beep = Sound.PlaySound("test_beep"), loop = Sound.PlaySound("test_loop", true);
        Assert.Equal(0.5f, loop.volume);
        Host.Run(3f);
        Assert.False(Sound.IsPlaying("test_beep"));
        Assert.True(beep == null); // finished and cleaned up
        Assert.True(Sound.IsPlaying("test_loop"));
        Sound.StopSound("test_loop");
        Assert.False(Sound.IsPlaying());
        Application.LoadLevel("ObbLoader");
        Host.Tick();
        Assert.False(Sound.ContainsAudioClip("test_beep"));
    }

    [Fact]
    public void SoundManagerCleansUpFinishedSoundsAndStopsAfterQuit()
    {
        Sound.AddAudioClip(Build.Clip("a", 0.5f));
        Sound.AddAudioClip(Build.Clip("b", 5f), "a"); // a second clip under a used id is ignored
        int stopped = 0;
        Sound.OnSoundStopped += s => stopped++;
        AudioSource a = Sound.PlaySound("a");
        Assert.Null(Sound.PlaySound("nothing"));
        Host.Run(0.4f);
        Assert.Same(a, Sound.GetAudioSource("a"));
        Host.Run(0.3f);
        Assert.Null(Sound.GetAudioSource("a"));
        Assert.True(a == null); // its pooled object is destroyed
        Assert.Equal(1, stopped);

        Sound.PlaySound("a");
        Sound.gameObject.SendMessage("OnApplicationPause", true);
        Host.Run(1f);
        Assert.Single(Sound.GetAudioSources("a")); // kept while the app is paused
        Sound.OnApplicationQuit();
        Assert.True(SoundManager.instance == null && GameObject.Find("_SoundManager") == null); // no new one while quitting
    }

    [Fact]
    public void CategoryAndMasterVolumesMultiply()
    {
        Sound.AddAudioClip(Build.Clip("song", 10f));
        Sound.AddAudioClip(Build.Clip("click", 10f));
        VolumeController vc = VolumeController.instance;
        vc.AddSoundToCategory("song", "music");
        vc.AddSoundToCategory("song", "menu");
        vc.SetCategoryVolume("music", 0.5f);
        vc.SetCategoryVolume("menu", 0.8f);
        AudioSource song = Sound.PlaySound("song");
        AudioSource click = Sound.PlaySound("click");
        Assert.Equal(0.4f, song.volume, 4);
        Sound.volume = 0.5f;
        Assert.Equal(0.2f, song.volume, 4);
        Assert.Equal(0.5f, click.volume, 4);
        Assert.Equal(0.2f, Sound.PlaySound("song").volume, 4); // a sound started under a lowered master volume
        vc.SetCategoryVolume("music", 0f);
        Assert.Equal(0f, song.volume);
        vc.SetSoundCategories("song", new List<string> { "menu" });
        vc.SetCategoryVolume("menu", 1f);
        Assert.Equal(0.5f, song.volume, 4);
    }

    [Fact]
    public void NguiSoundTriggersRespectTheButtonAndDropRepeats()
    {
        Sound.AddAudioClip(Build.Clip("beep", 5f));
        UIPlaySoundManagerSound off = SoundButton("Off", "beep");
        off.gameObject.AddComponent<UIButton>().enabled = false;
        Tap("Off", 0f);
        Assert.False(Sound.IsPlaying("beep"));

        UIPlaySoundManagerSound press = SoundButton("Press", "beep");
        press.trigger = UIPlaySoundManagerSound.Trigger.OnPress;
        press.SendMessage("OnPress", true);
        press.SendMessage("OnPress", true);
        press.SendMessage("OnClick", null);
        Assert.Single(Sound.GetAudioSources("beep"));
    }

    [Fact]
    public void SoundTestScreenPlaysEachClipAndSwitchesScenes()
    {
        Application.LoadLevel("tmpSoundTest1");
        Host.Tick();
        Assert.Equal(new[] { "test_beep", "test_loop" }, Sound.GetAllAudioClipIds());
        Tap("550,300", 0f); // the second clip's button
        Assert.True(Sound.IsPlaying("test_loop"));
        Assert.False(Sound.IsPlaying("test_beep"));
        Tap("800,100"); // the button after the clips
        Assert.Equal("tmpSoundTest2", Application.loadedLevelName);
        Assert.True(Sound.IsPlaying("test_loop"));
        Tap("800,100");
        Assert.Equal("tmpSoundTest1", Application.loadedLevelName);
    }

    // Two overlapping touchables before a main camera: "Front", a mesh at z 0, and "Back", a box at z 10.
    static List<string> TouchScene(out TouchManager tm, out Touchable front)
    {
        GameObject cam = new GameObject("Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -100);
        cam.AddComponent<Camera>().orthographicSize = 384;
        tm = new GameObject("TouchManager").AddComponent<TouchManager>();
        List<string> log = new List<string>();
        front = null;
        foreach (var (name, z) in new[] { ("Front", 0f), ("Back", 10f) })
        {
            GameObject go = new GameObject(name);
            go.transform.position = new Vector3(0, 0, z);
            go.transform.localScale = new Vector3(100, 100, 1);
            if (z == 0) go.AddComponent<MeshCollider>(); else go.AddComponent<BoxCollider>();
            Touchable t = go.AddComponent<Touchable>();
            t.OnTouchDown += x => log.Add("down " + x.name);
            t.OnTouchUp += x => log.Add("up " + x.name);
            front = front ?? t;
        }
        return log;
    }

    [Fact]
    public void TouchManagerPressesFollowsAndReleasesTouchables()
    {
        List<string> log = TouchScene(out TouchManager tm, out Touchable front);
        Build.Set(tm, "ignoreObjectsBehind", true);
        Host.SetMouse(512, 384, true);
        Host.Tick();
        Assert.Equal(new[] { "down Front" }, log);
        Assert.True(Vector3.Distance(Vector3.zero, front.TouchData.ScreenPos) < 0.01f);
        Host.SetMouse(542, 404, true);
        Host.Tick();
        Assert.True(Vector3.Distance(new Vector3(30, 20, 0), front.TouchData.ScreenPos) < 0.01f);
        Host.SetMouse(542, 404, false);
        Host.Tick();
        Assert.Equal(new[] { "down Front", "up Front" }, log);
        Assert.Null(front.TouchData);

        // Touches (as on a device): a second finger on the held touchable takes its data over, and one release ends it once.
        typeof(Utils).GetField("REMOTETESTING", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, true);
        Touch Finger(int id, TouchPhase phase) { return new Touch { fingerId = id, position = new Vector2(512, 384), phase = phase }; }
        Host.SetTouches(Finger(0, TouchPhase.Began));
        Host.Tick();
        Host.SetTouches(Finger(0, TouchPhase.Stationary), Finger(1, TouchPhase.Began));
        Host.Tick();
        Host.SetTouches(Finger(0, TouchPhase.Stationary), Finger(1, TouchPhase.Ended));
        Host.Tick();
        Assert.Equal(new[] { "down Front", "up Front", "down Front", "up Front" }, log);
    }

    [Fact]
    public void TouchManagerOptionsPickNearestOpaqueAndInactiveIgnoresInput()
    {
        List<string> log = TouchScene(out TouchManager tm, out Touchable front);
        Texture2D clear = new Texture2D(4, 4);
        for (int i = 0; i < 16; i++) clear.SetPixel(i % 4, i / 4, new Color(1, 1, 1, 0.2f));
        front.gameObject.AddComponent<Renderer>().material.mainTexture = clear; // the front mesh is see-through
        string Press() { log.Clear(); Tap("512,384", 0f); return string.Join(",", log.Where(l => l.StartsWith("down")).OrderBy(l => l)); }

        Assert.Equal("down Back,down Front", Press());
        Build.Set(tm, "ignoreObjectsBehind", true);
        Assert.Equal("down Front", Press());
        Build.Set(tm, "ignoreTransparentAreas", true);
        Assert.Equal("down Back", Press());
        new GameObject("Item").AddComponent<net.cape.legoelves.view.hiddenobject.HiddenItem>();
        front.transform.parent = GameObject.Find("Item").transform; // hidden items count as opaque
        Assert.Equal("down Front", Press());
        tm.IsActive = false;
        Assert.Equal("", Press());
    }

    [Fact]
    public void AnalyticsSessionsAndEventsGoThroughFlurry()
    {
        STFAnalytics.StartSession("KEY");
        Assert.True(STFAnalytics.SessionStarted());
        STFAnalytics.LogEvent("LevelStarted", "LEVEL_2");
        STFAnalytics.LogEvent("Opened");
        STFAnalytics.EndSession();
        Assert.False(STFAnalytics.SessionStarted());
        Assert.Equal(new[] { "Flurry onStartSession: KEY, False, False", "Flurry logEvent: LevelStarted LEVEL_2, False",
            "Flurry logEvent: Opened, False", "Flurry onEndSession" }, Host.Log.Where(l => l.StartsWith("Flurry")));
    }

    [Fact]
    public void AnalyticsDropsARepeatedStartAndPauseTogglesTheSession()
    {
        STFAnalytics.StartSession("KEY");
        STFAnalytics.StartSession("KEY");
        Assert.Equal(1, LogCount("Flurry onStartSession: KEY"));
        STFAnalytics.OnAppPause();
        Assert.False(STFAnalytics.SessionStarted());
        STFAnalytics.OnAppPause(); // reopens with the stored id
        Assert.Equal(2, LogCount("Flurry onStartSession: KEY"));
        Assert.True(STFAnalytics.SessionStarted());
        STFAnalytics.OnAppPause();
        Assert.Equal(2, LogCount("Flurry onEndSession"));
    }
}
