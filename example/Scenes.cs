// The example host's scene builders for the non-level scenes: what Unity's scene files hold, made in code.
// Each builder makes only the objects whose fields the game's code reads, named as the code finds them.
using System.Collections.Generic;
using UnityEngine;
using net.cape.legoelves;
using net.cape.legoelves.model;
using net.cape.legoelves.view.charactersheets;
using net.cape.legoelves.view.common;
using net.cape.legoelves.view.establishingshot;
using net.cape.legoelves.view.introcutscene;
using net.cape.legoelves.view.mainmenu;
using net.cape.legoelves.view.map;
using net.cape.legoelves.view.options;

namespace Example
{
    public static class Scenes
    {
        // Every sound name the game plays by name (PlaySound/StopSound/IsPlaying/GetAudioSource in src/).
        static readonly string[] SoundNames = {
            "fx_all_golden_bricks_found", "fx_button_long", "fx_button_short", "fx_gesture_base_loop", "fx_gesture_end",
            "fx_gesture_growing_loop", "fx_golden_brick_found", "fx_hint_activated", "fx_item_found",
            "fx_item_pop_in_1", "fx_item_pop_in_2", "fx_item_pop_in_3", "fx_puzzle_complete", "fx_secret_item_found",
            "fx_sign_logo_appears", "fx_window_close", "music_ambience_magic", "music_gameplay", "music_menu_loop",
        };

        public static void RegisterAll()
        {
            Host.RegisterScene("ObbLoader", BuildObbLoader);
            Host.RegisterScene("Loader", BuildLoader);
            Host.RegisterScene("MainMenu", BuildMainMenu);
            Host.RegisterScene("IntroCutScene", BuildIntroCutScene);
            Host.RegisterScene("Map", BuildMap);
            Host.RegisterScene("CharacterSheets", BuildCharacterSheets);
            Host.RegisterScene("EstablishingShot", BuildEstablishingShot);
            Host.RegisterScene("tmpSoundTest1", BuildSoundTest);
            Host.RegisterScene("tmpSoundTest2", BuildSoundTest);
            LevelScenes.Register();
        }

        static TouchManager Touches(GameObject root)
        {
            TouchManager tm = Build.Add<TouchManager>(Build.Obj("TouchManager", root));
            Build.Set(tm, "_overrideMainCamera", Build.UiCamera(root));
            return tm;
        }

        static T Button<T>(string name, GameObject parent, float x, float y, float w, float h) where T : Component
        {
            return Build.Add<T>(Build.Widget<UISprite>(name, parent, x, y, w, h, true).gameObject);
        }

        static void BuildObbLoader()
        {
            Build.Add<DownloadObbExample>(Build.Obj("ObbLoader"));
        }

        // Loaded additively by SceneBase.Awake when no Main exists: Main, its options popup and transition cover, and the sounds.
        static void BuildLoader()
        {
            GameObject root = Build.UiRoot("UIRoot_Loader", 20000, 10);  // over every scene's UI

            GameObject options = Build.Obj("OptionsPopup", root);
            OptionsPopup popup = Build.Add<OptionsPopup>(options);
            UIEventTrigger open = Button<UIEventTrigger>("OptionsButton", options, 450, 320, 80, 80);
            Build.Set(popup, "_openButton", open);
            GameObject panel = Build.Widget<UISprite>("OptionsPanel", options, 0, 0, 500, 300).gameObject;
            Build.Set(popup, "_panel", panel);
            UIEventTrigger music = Button<UIEventTrigger>("MusicSwitch", panel, -100, 0, 150, 80);
            UIEventTrigger effects = Button<UIEventTrigger>("EffectsSwitch", panel, 100, 0, 150, 80);
            Build.Set(popup, "_musicSwitch", music);
            Build.Set(popup, "_effectsSwitch", effects);

            SceneTransition transition = Build.Add<SceneTransition>(Build.Obj("SceneTransition", root));
            Build.Set(transition, "_cover", Build.Widget<UITexture>("Cover", transition.gameObject, 0, 0, 1024, 768));

            Main main = Build.Add<Main>(Build.Obj("Main"));
            Build.Set(main, "_optionsPopup", popup);
            Build.Set(main, "_sceneTransition", transition);
            Build.Set(main, "_persistentObjects", new List<GameObject> { root });

            cape.SoundContainer sounds = Build.Add<cape.SoundContainer>(Build.Obj("SoundContainer"));
            sounds.dontDestroyOnLoad = true;
            foreach (string name in SoundNames)
            {
                sounds.audioClips.Add(Build.Clip(name, name.StartsWith("music_") ? 30f : 1f));
                sounds.audioCategory.Add(name.StartsWith("music_") ? "music" : "effect");
            }
            // NGUI's play-sound component clicks the options buttons.
            foreach (UIEventTrigger button in new[] { open, music, effects })
                button.gameObject.AddComponent<UIPlaySoundManagerSound>().audioClip = sounds.audioClips[System.Array.IndexOf(SoundNames, "fx_button_short")];
        }

        static void BuildMainMenu()
        {
            GameObject root = Build.UiRoot("UIRoot_MainMenu", 10000);
            MainMenu menu = Build.Add<MainMenu>(Build.Obj("MainMenu", root));
            Build.Set(menu, "_playBtn", Button<Touchable>("Play", root, 0, -250, 200, 100));
            Build.Set(menu, "_webisodesBtn", Button<Touchable>("Webisodes", root, 300, -250, 200, 100));

            var buttons = new List<CharacterSelectionButton>();
            for (int i = 0; i < 5; i++)
            {
                GameCharacters.NAME elf = (GameCharacters.NAME)i;
                CharacterSelectionButton btn = Button<CharacterSelectionButton>(elf.ToString(), root, -400 + i * 200, 50, 150, 200);
                GameObject indicatorGo = Build.Obj("UnlockedIndicator", btn.gameObject);
                UnlockedIndicator indicator = Build.Add<UnlockedIndicator>(indicatorGo);
                Build.Set(indicator, "_label", Build.Widget<UILabel>("Label", indicatorGo, 0, 0, 100, 30));
                Build.Set(indicator, "_unlockedEffect", Build.Add<ParticleSystem>(Build.Obj("Particles", indicatorGo)));
                Build.Set(btn, "_characterName", elf);
                Build.Set(btn, "_unlockedEffect", indicator);
                buttons.Add(btn);
            }
            Build.Set(menu, "_characterButtons", buttons);
            Build.Set(menu, "_touchManager", Touches(root));

            YesNoPopup popup = Build.Add<YesNoPopup>(Build.Widget<UISprite>("ConfirmationPopup", root, 0, 0, 600, 400).gameObject);
            UIEventTrigger yes = Button<UIEventTrigger>("Yes", popup.gameObject, -150, -100, 200, 100);
            UIEventTrigger no = Button<UIEventTrigger>("No", popup.gameObject, 150, -100, 200, 100);
            EventDelegate.Add(yes.onClick, popup.OnYesPressed);
            EventDelegate.Add(no.onClick, popup.OnNoPressed);
            Build.Set(menu, "_confirmationPopup", popup);
        }

        static void BuildIntroCutScene()
        {
            Build.Add<IntroCutScene>(Build.Obj("IntroCutScene"));
        }

        static void BuildMap()
        {
            GameObject root = Build.UiRoot("UIRoot_Map", 10000);
            Map map = Build.Add<Map>(Build.Obj("Map", root));
            var levels = new List<Touchable>();
            for (int i = 0; i < 5; i++)
                levels.Add(Button<Touchable>("Level" + (i + 1), root, -400 + i * 200, 0, 120, 120));
            Build.Set(map, "_levelButtons", levels);
            Build.Set(map, "_touchManager", Touches(root));
        }

        static void BuildCharacterSheets()
        {
            GameObject root = Build.UiRoot("UIRoot_CharacterSheets", 10000);
            CharacterSheets sheets = Build.Add<CharacterSheets>(Build.Obj("CharacterSheets", root));

            // The magic trail: its camera at its own x offset, and one prefab per trail type.
            Camera trailCam = Build.TrailCamera("TrailCamera", 40000);
            trailCam.orthographicSize = 384;  // world units are pixels, as the path speed is
            MouseTrail trail = Build.MouseTrail(trailCam, true);
            Build.Set(sheets, "_trailController", trail);
            Build.Set(sheets, "_trailCamera", trailCam);
            Build.Set(sheets, "_uiCamera", Build.UiCamera(root).GetComponent<UICamera>());

            ObjectToSecretMap secrets = new ObjectToSecretMap();
            MouseTrail.Trails[] trailTypes = { MouseTrail.Trails.Nature, MouseTrail.Trails.Fire, MouseTrail.Trails.Friendship, MouseTrail.Trails.Wind, MouseTrail.Trails.Water };
            Color[] colors = { new Color(0.2f, 0.6f, 0.2f), new Color(0.9f, 0.3f, 0.1f), new Color(0.9f, 0.5f, 0.8f), new Color(0.6f, 0.8f, 1f), new Color(0.1f, 0.4f, 0.9f) };
            var characters = new List<Character>();
            for (int i = 0; i < 5; i++)
            {
                GameCharacters.NAME elf = (GameCharacters.NAME)i;
                GameObject charGo = Build.Obj(elf.ToString(), root);
                Character character = Build.Add<Character>(charGo);
                List<string> ids = secrets.GetAllObjectIdsByCharacter(elf.ToString().ToLower());
                var facts = new List<FactItem>();
                for (int f = 0; f < 5; f++)
                {
                    FactItem fact = Button<FactItem>("Fact" + (f + 1), charGo, -300 + f * 150, -150, 100, 100);
                    Build.Set(fact, "_itemId", f < ids.Count ? ids[f] : string.Empty);
                    facts.Add(fact);
                }
                Build.Set(character, "_factItems", facts);
                Build.Set(character, "_nameColor", colors[i]);
                Build.Set(character, "_symbol", Build.Widget<UISprite>("Symbol", charGo, -400, 250, 100, 100));
                Build.Set(character, "_magicPath", new GameObject[] {
                    Build.Obj("MagicPath0", charGo, -400, 100), Build.Obj("MagicPath1", charGo, 0, 200), Build.Obj("MagicPath2", charGo, 400, 100) });
                Build.Set(character, "_magicEffect", Build.ParticlePrefab("MagicEffect"));
                Build.Set(character, "_trailType", trailTypes[i]);
                Build.Set(character, "_magicTrailSpeed", 400f);
                characters.Add(character);
            }
            Build.Set(sheets, "_characters", characters);

            UILabel headline = Build.Widget<UILabel>("Headline", root, 0, 320, 400, 60);
            Build.Add<UILocalize>(headline.gameObject);
            Build.Set(sheets, "_headline", headline);
            UILabel description = Build.Widget<UILabel>("Description", root, 0, 240, 600, 100);
            Build.Add<UILocalize>(description.gameObject);
            Build.Set(sheets, "_description", description);

            GameObject popupGo = Build.Widget<UIWidget>("FactPopup", root, 0, 50, 600, 250).gameObject;
            FactPopup popup = Build.Add<FactPopup>(popupGo);
            UILabel title = Build.Widget<UILabel>("Title", popupGo, 0, 80, 500, 50);
            Build.Add<UILocalize>(title.gameObject);
            UILabel text = Build.Widget<UILabel>("Text", popupGo, 0, -20, 500, 150);
            Build.Add<UILocalize>(text.gameObject);
            Build.Set(popup, "_titlefield", title);
            Build.Set(popup, "_textfield", text);
            Build.Set(sheets, "_factPopup", popup);

            Build.Set(sheets, "_ambientParticles", Build.Add<ParticleSystem>(Build.Obj("AmbientParticles", root)));
            Build.Set(sheets, "_continueButton", Button<Touchable>("Continue", root, 400, -300, 150, 80));
            Build.Set(sheets, "_touchHandler", Touches(root));
        }

        static void BuildEstablishingShot()
        {
            GameObject root = Build.UiRoot("UIRoot_EstablishingShot", 10000);
            EstablishingShot shot = Build.Add<EstablishingShot>(Build.Obj("EstablishingShot", root));

            GameObject tutorialGo = Build.Widget<UIWidget>("TutorialScreen", root, 0, 0, 1024, 768).gameObject;
            TutorialScreen tutorial = Build.Add<TutorialScreen>(tutorialGo);
            Build.Set(tutorial, "_dragHand", Build.Widget<UITexture>("DragHand", tutorialGo, -200, -100, 100, 100));
            Build.Set(tutorial, "_tapHand", Build.Widget<UITexture>("TapHand", tutorialGo, 200, -100, 100, 100));
            Build.Set(tutorial, "_dragGesture", Build.Widget<UITexture>("DragGesture", tutorialGo, -200, 100, 200, 200));
            Build.Set(tutorial, "_tapGesture", Build.Widget<UITexture>("TapGesture", tutorialGo, 200, 100, 200, 200));
            Build.Set(shot, "_tutorialScreen", tutorial);

            var characters = new List<EstablishingCharacter>();
            for (int i = 0; i < 5; i++)
            {
                Config.Levels level = (Config.Levels)i;
                EstablishingCharacter ch = Build.Add<EstablishingCharacter>(Build.Obj("Character_" + Config.LevelCharacterNames[i], root));
                Build.Set(ch, "_levelName", level);
                characters.Add(ch);
            }
            Build.Set(shot, "_characters", characters);
        }

        // Both sound test scenes: the test screen and a container with a couple of clips, so there are buttons.
        static void BuildSoundTest()
        {
            Build.Add<SoundTest>(Build.Obj("SoundTest"));
            cape.SoundContainer sounds = Build.Add<cape.SoundContainer>(Build.Obj("SoundContainer"));
            sounds.audioClips.Add(Build.Clip("test_beep", 0.5f));
            sounds.audioClips.Add(Build.Clip("test_loop", 2f));
            sounds.audioCategory.Add("effect");
            sounds.audioCategory.Add("music");
        }
    }
}
