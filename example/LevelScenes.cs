// The example host's level scenes: "Level_1".."Level_5", "Puzzles", "GameEndSequence" and the prefabs they load
// ("hiddenobjectgame/Item", "puzzles/Puzzle_*"). In Unity these are scene and prefab files; here each builder makes
// only the objects whose fields the game's code reads, named as the code looks them up.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using net.cape.legoelves.puzzle;
using net.cape.legoelves.view.common;
using net.cape.legoelves.view.endgamesequence;
using net.cape.legoelves.view.hiddenobject;

namespace Example
{
    public static class LevelScenes
    {
        static readonly string[] Elves = Enum.GetNames(typeof(GameCharacters.NAME));
        static readonly GameCharacters.NAME[] LevelElves = {
            GameCharacters.NAME.Naida, GameCharacters.NAME.Farran, GameCharacters.NAME.Azari,
            GameCharacters.NAME.Aira, GameCharacters.NAME.Emily };
        static readonly Color[] ElementColors = {
            new Color(0.2f, 0.5f, 1f), new Color(0.3f, 0.8f, 0.2f), new Color(1f, 0.4f, 0.1f),
            new Color(0.8f, 0.9f, 1f), new Color(0.8f, 0.3f, 0.9f) };

        public static void Register()
        {
            for (int level = 1; level <= 5; level++)
            {
                int l = level;
                Host.RegisterScene("Level_" + l, () => BuildLevel(l));
            }
            Host.RegisterScene("Puzzles", BuildPuzzles);
            Host.RegisterScene("GameEndSequence", BuildGameEndSequence);
            Host.RegisterPrefab("hiddenobjectgame/Item", BuildItem);
            Host.RegisterPrefab("puzzles/Puzzle_Water", () => BuildPuzzle("Puzzle_Water", 4));
            Host.RegisterPrefab("puzzles/Puzzle_Earth", () => BuildPuzzle("Puzzle_Earth", 5));
            Host.RegisterPrefab("puzzles/Puzzle_Fire", () => BuildPuzzle("Puzzle_Fire", 6));
            Host.RegisterPrefab("puzzles/Puzzle_Air", () => BuildPuzzle("Puzzle_Air", 5));
            Host.RegisterPrefab("puzzles/Puzzle_Skyra", () => BuildPuzzle("Puzzle_Skyra", 6));
        }

        // A hidden item: HiddenItem.Init scales "Texture" in local X/Z; turned -90 about x, that plane faces the camera.
        static GameObject BuildItem()
        {
            GameObject root = new GameObject("Item");
            GameObject tex = Build.Obj("Texture", root);
            tex.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            Build.Add<Renderer>(tex);
            Build.Add<MeshCollider>(tex);
            Build.Add<Touchable>(tex);
            return root;
        }

        // "Level_N": the arena (camera animation, level meshes, item and golden brick dummies) and the level's UI.
        static void BuildLevel(int level)
        {
            int li = level - 1;
            string prefix = Config.LevelPrefixes[li];

            // The arena: "Take 001" moves ArenaCamera up from y 0 (camera position 0) to y 3 (camera position 1).
            GameObject arena = Build.Obj("Arena");
            Animation anim = Build.Add<Animation>(arena);
            AnimationClip take = new AnimationClip();
            take.SetCurve("ArenaCamera", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 0, 2, 0));
            take.SetCurve("ArenaCamera", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0, 0, 2, 3));
            take.SetCurve("ArenaCamera", typeof(Transform), "localPosition.z", AnimationCurve.Linear(0, -10, 2, -10));
            anim.AddClip(take, "Take 001");
            GameObject camGo = Build.Obj("ArenaCamera", arena, 0, 0, -10);
            camGo.tag = "MainCamera";
            Camera arenaCam = Build.Add<Camera>(camGo);
            arenaCam.orthographic = true;
            arenaCam.orthographicSize = 5;
            Build.Set(Build.Add<CameraController>(camGo), "arena", arena);
            Build.Add<PinchController>(camGo);

            // Level meshes behind the items (the game gives them colliders and Touchables).
            GameObject levelHolder = Build.Obj("LevelHolder", arena);
            string[] meshes = { "_Front", "_Back" };
            for (int i = 0; i < meshes.Length; i++)
            {
                GameObject m = Build.Obj(prefix + meshes[i], levelHolder, 0, 2, 5 + 5 * i);
                m.transform.localScale = new Vector3(30, 24, 0.1f);
                Build.Add<Renderer>(m).material.mainTexture = new Texture2D(256, 256);
            }

            // One "Itempos_<key>_t<NNN>" per listed item of this level, then "Golden0".."Golden9", on a grid in view
            // at camera position 0 (the right edge is left to the statusbar). NNN = the camera position that centres it.
            List<string> keys = new List<string>();
            string itemsFile = Path.Combine(AppContext.BaseDirectory, "Resources", "hiddenobjectgame", "items.txt");
            foreach (string line in File.ReadAllLines(itemsFile))
            {
                if (!line.Contains("hiddenobjectgame/items/" + prefix + "_")) continue;
                string file = line.Trim().Substring(line.Trim().LastIndexOf('/') + 1);
                keys.Add(file.Split('_')[1]);
            }
            HashSet<string> names = new HashSet<string>();
            int cell = 0;
            foreach (string key in keys)
            {
                Vector3 p = GridCell(cell++);
                int t = Mathf.RoundToInt(Mathf.Clamp01(p.y / 3f) * 100);
                while (names.Contains(key + t)) t += t >= 50 ? -1 : 1;
                names.Add(key + t);
                Build.Obj("Itempos_" + key + "_t" + t.ToString("000"), arena, p.x, p.y, p.z);
            }
            for (int g = 0; g < 10; g++)
            {
                Vector3 p = GridCell(cell++);
                Build.Obj("Golden" + g, arena, p.x, p.y, p.z);
            }

            GameObject particles = Build.ParticlePrefab("ItemFoundParticles");
            Camera trailCam = Build.TrailCamera("TrailCamera", 40000);
            MouseTrail trail = Build.MouseTrail(trailCam, true);

            GameObject ui = Build.UiRoot("UIRoot_Level", 10000);

            // Statusbar on the right edge: map and hint buttons, five item holders with an "Item" texture each.
            GameObject bar = Build.Obj("Statusbar", ui, 440, 0, 0);
            HiddenStatusbar statusbar = Build.Add<HiddenStatusbar>(bar);
            Build.Set(statusbar, "ETMap", Build.Add<UIEventTrigger>(Build.Widget<UISprite>("MapButton", bar, 0, 320, 100, 100, true).gameObject));
            Build.Set(statusbar, "ETHint", Build.Add<UIEventTrigger>(Build.Widget<UISprite>("HintButton", bar, 0, -320, 100, 100, true).gameObject));
            List<UITexture> holders = new List<UITexture>();
            for (int i = 0; i < 5; i++)
            {
                UITexture h = Build.Widget<UITexture>("ItemHolder" + i, bar, 0, 220 - 110 * i, 100, 100);
                Build.Widget<UITexture>("Item", h.gameObject, 0, 0, 100, 100);
                holders.Add(h);
            }
            Build.Set(statusbar, "itemHolders", holders);
            Build.Set(statusbar, "itemFoundParticles", particles.GetComponent<ParticleSystem>());

            // Golden brick counter: slides down from above the screen to y 0 while counting.
            GoldenBrickPopup gb = Build.Add<GoldenBrickPopup>(Build.Obj("GoldenBrickPopup", ui));
            UIWidget bricksHolder = Build.Widget<UIWidget>("BricksHolder", gb.gameObject, -380, 450, 150, 150);
            Build.Set(gb, "bricksHolder", bricksHolder);
            Build.Set(gb, "bricksLabel", Build.Widget<UILabel>("BricksLabel", bricksHolder.gameObject, 0, -40, 100, 30));
            Build.Set(gb, "glowTexturesFront", new List<UITexture> { Build.Widget<UITexture>("GlowFront", bricksHolder.gameObject, 0, 0, 150, 150) });
            Build.Set(gb, "glowTexturesBack", new List<UITexture> { Build.Widget<UITexture>("GlowBack", bricksHolder.gameObject, 0, 0, 150, 150) });
            Build.Set(gb, "elementColorsFront", new List<Color>(ElementColors));
            List<Color> back = new List<Color>();
            foreach (Color c in ElementColors) back.Add(new Color(c.r * 0.5f, c.g * 0.5f, c.b * 0.5f, 1));
            Build.Set(gb, "elementColorsBack", back);
            List<GameObject> allFound = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                int n = i;
                allFound.Add(Build.ParticlePrefab("AllFoundParticles" + n));
            }
            Build.Set(gb, "allFoundParticles", allFound);

            // Hint elf panel: the elves slide in from the bottom left.
            HintElfPanel elfPanel = Build.Add<HintElfPanel>(Build.Obj("HintElfPanel", ui, -350, -250, 0));
            GameObject charsHolder = Build.Obj("CharsHolder", elfPanel.gameObject, -400, 0, 0);
            List<GameObject> chars = new List<GameObject>();
            foreach (string elf in Elves)
                chars.Add(Build.Widget<UITexture>(elf, charsHolder, 0, 0, 250, 300).gameObject);
            Build.Set(elfPanel, "_characters", chars);
            Build.Set(elfPanel, "_charsHolder", charsHolder);

            YesNoPopup exitPopup = Build.Add<YesNoPopup>(Build.Widget<UISprite>("ExitPopup", ui, 0, 0, 500, 300).gameObject);
            EventDelegate.Add(Build.Add<UIEventTrigger>(Build.Widget<UISprite>("Yes", exitPopup.gameObject, -120, -80, 160, 80, true).gameObject).onClick, exitPopup.OnYesPressed);
            EventDelegate.Add(Build.Add<UIEventTrigger>(Build.Widget<UISprite>("No", exitPopup.gameObject, 120, -80, 160, 80, true).gameObject).onClick, exitPopup.OnNoPressed);

            HiddenObjectHint hint = Build.Add<HiddenObjectHint>(Build.Obj("HintManager"));
            hint.trailCamera = trailCam;
            Build.Set(hint, "mouseTrail", trail);
            GameObject effect = Build.ParticlePrefab("GestureEffect");
            Build.Set(hint, "hintPrefab", Host.MakePrefab(() => Gesture("HintGesture", 40000, effect)));

            TouchManager touch = Build.Add<TouchManager>(Build.Obj("TouchManager"));
            Build.Set(touch, "ignoreObjectsBehind", true);
            Build.Set(touch, "ignoreTransparentAreas", true);
            Build.Set(touch, "_overrideMainCamera", arenaCam);

            HiddenObjectGame game = Build.Add<HiddenObjectGame>(Build.Obj("HiddenObjectGame"));
            Build.Set(game, "_levelName", (Config.Levels)li);
            Build.Set(game, "levelHolder", levelHolder);
            Build.Set(game, "listOfItems", Resources.Load("hiddenobjectgame/items") as TextAsset);
            Build.Set(game, "hintManager", hint);
            Build.Set(game, "elfPanel", elfPanel);
            Build.Set(game, "_levelElfName", LevelElves[li]);
            Build.Set(game, "itemFoundParticles", particles.GetComponent<ParticleSystem>());
            Build.Set(game, "touchManager", touch);
            Build.Set(game, "exitPopup", exitPopup);
            Build.Set(game, "ambienceFrontClip", Build.Clip("ambience_front_" + prefix, 20));
            Build.Set(game, "ambienceAwayClip", Build.Clip("ambience_away_" + prefix, 20));
        }

        // Cell i of a 6x5 grid (x -5.8..3.7, y 4..-4) in front of the level meshes.
        static Vector3 GridCell(int i)
        {
            return new Vector3(-5.8f + 1.9f * (i % 6), 4f - 2f * (i / 6 % 5), -0.1f * (i / 30));
        }

        // "Puzzles", loaded additively over the level: the puzzle UI, its touch manager, the gesture prefabs.
        static void BuildPuzzles()
        {
            GameObject ui = Build.UiRoot("UIRoot_Puzzles", 30000, 5);  // over the level's UI
            Camera uiCam = Build.UiCamera(ui);
            Camera trailCam = Build.TrailCamera("PuzzleTrailCamera", 50000);
            GameObject effect = Build.ParticlePrefab("GestureEffect");

            PuzzleGame game = Build.Add<PuzzleGame>(Build.Obj("PuzzleGame", ui));
            UISprite button = Build.Widget<UISprite>("SolutionButton", ui, 380, -320, 160, 80, true);
            Build.Set(game, "_solutionButton", Build.Add<UIEventTrigger>(button.gameObject));
            Build.Set(game, "mouseTrail", Build.MouseTrail(trailCam, false));
            Build.Set(game, "background", Build.Widget<UISprite>("Background", ui, 0, 0, 1024, 768));
            foreach (string element in new[] { "air", "earth", "fire", "water", "skyra" })
            {
                string e = element;
                Build.Set(game, e + "GesturePrefab", Host.MakePrefab(() => Gesture("Gesture_" + e, 50000, effect)));
            }
            Build.Set(game, "trailCamera", trailCam);
            Build.Set(game, "puzzleHolder", Build.Obj("PuzzleHolder", ui));

            TouchManager touch = Build.Add<TouchManager>(Build.Obj("PuzzleTouchManager", ui));
            Build.Set(touch, "ignoreObjectsBehind", true);
            Build.Set(touch, "_overrideMainCamera", uiCam);
        }

        // A puzzle prefab. PuzzleGame puts its origin at (-560, 338) of the holder, so the Board at (310, -338) sits at
        // holder (-250, 0); the bricks start scattered on the right half (holder x 150/280) away from their places.
        static GameObject BuildPuzzle(string name, int nbBricks)
        {
            GameObject root = new GameObject(name);
            Puzzle puzzle = Build.Add<Puzzle>(root);
            float bx = 310, by = -338;
            GameObject boardGo = Build.Obj("Board", root, bx, by, 0);
            Board board = Build.Add<Board>(boardGo);
            Build.Set(board, "_snapDistance", 40f);
            Build.Set(puzzle, "_board", board);
            Build.Set(puzzle, "_grid", Build.Widget<UITexture>("Grid", root, bx, by, 320, 220));
            Build.Set(puzzle, "_glow", Build.Widget<UITexture>("Glow", root, bx, by, 400, 300));
            Build.Set(puzzle, "_logo", Build.Widget<UITexture>("Logo", root, bx, by, 300, 200));
            for (int i = 0; i < nbBricks; i++)
            {
                Vector3 place = new Vector3((i % 3 - 1) * 100, 50 - (i / 3) * 100, 0);
                UITexture tex = Build.Widget<UITexture>("Brick" + i, root, 560 + 150 + (i % 2) * 130, -338 + 250 - (i / 2) * 150, 100, 100, true);
                Build.Set(Build.Add<Brick>(tex.gameObject), "_solutionPosition", place);
            }
            return root;
        }

        // "GameEndSequence": the closing film, then the level-completed screen with its buttons.
        static void BuildGameEndSequence()
        {
            GameObject ui = Build.UiRoot("UIRoot_GameEndSequence", 10000);
            Camera uiCam = Build.UiCamera(ui);
            Camera trailCam = Build.TrailCamera("TrailCamera", 40000);

            EndGameSequence seq = Build.Add<EndGameSequence>(Build.Obj("EndGameSequence", ui));
            seq.trailCamera = trailCam;
            seq.mouseTrail = Build.MouseTrail(trailCam, false);
            seq.bgImage1 = Build.Widget<UITexture>("BgImage1", ui, 0, 0, 1024, 768);
            seq.bgImage2 = Build.Widget<UITexture>("BgImage2", ui, 0, 0, 1024, 768);

            GameObject screenGo = Build.Widget<UIWidget>("LevelCompletedScreen", ui, 0, 0, 1024, 768).gameObject;
            LevelCompletedScreen screen = Build.Add<LevelCompletedScreen>(screenGo);
            Build.Set(seq, "_levelCompletedScreen", screen);

            Build.Set(screen, "_headlineLabel", Build.Widget<UILabel>("Headline", screenGo, 0, 300, 600, 80));
            Build.Set(screen, "_headlineOutlineColors", new List<Color>(ElementColors));
            List<ParticleSystem> ps = new List<ParticleSystem>();
            for (int i = 0; i < 5; i++)
            {
                int n = i;
                ps.Add(Build.ParticlePrefab("StatParticles" + n).GetComponent<ParticleSystem>());
            }
            Build.Set(screen, "_particleSystems", ps);

            // Stats: keys (with the elf's key and the Emily label), golden bricks, secrets, badge (the elf's symbol).
            UIWidget keyStat = Build.Widget<UIWidget>("KeyStat", screenGo, -300, 120, 200, 150);
            Build.Set(screen, "_keyStatContainer", keyStat);
            Build.Set(screen, "_keysContainer", ElfChildren("Keys", keyStat.gameObject, false));
            Build.Set(screen, "_keysLabel", Build.Widget<UILabel>("KeysLabel", keyStat.gameObject, 0, -60, 200, 30));
            Build.Set(screen, "_emilyLabel", Build.Widget<UILabel>("EmilyLabel", keyStat.gameObject, 0, -60, 200, 30));
            UIWidget gbStat = Build.Widget<UIWidget>("GoldenBricksStat", screenGo, -100, 120, 200, 150);
            Build.Set(screen, "_goldenBricksStatContainer", gbStat);
            Build.Set(screen, "_goldenBricksLabel", Build.Widget<UILabel>("GoldenBricksLabel", gbStat.gameObject, 0, -60, 200, 30));
            UIWidget secretsStat = Build.Widget<UIWidget>("SecretsStat", screenGo, 100, 120, 200, 150);
            Build.Set(screen, "_secretsStatContainer", secretsStat);
            Build.Set(screen, "_numSecretsLabel", Build.Widget<UILabel>("SecretsLabel", secretsStat.gameObject, 0, -60, 200, 30));
            UIWidget badgeStat = Build.Widget<UIWidget>("BadgeStat", screenGo, 300, 120, 200, 150);
            Build.Set(screen, "_badgeStatContainer", badgeStat);
            Build.Set(screen, "_symbolsContainer", ElfChildren("Symbols", badgeStat.gameObject, false));
            Build.Set(screen, "_characterImagesContainer", ElfChildren("CharacterImages", screenGo, true));

            // Buttons (Touchables, served by the scene's TouchManager through the UI camera) in fading containers.
            UIWidget replayBox = Build.Widget<UIWidget>("ReplayContainer", screenGo, -250, -250, 200, 100);
            UIWidget mapBox = Build.Widget<UIWidget>("MapContainer", screenGo, 0, -250, 200, 100);
            UIWidget charBox = Build.Widget<UIWidget>("CharacterContainer", screenGo, 250, -250, 200, 100);
            Build.Set(screen, "_replayButtonContainer", replayBox);
            Build.Set(screen, "_mapButtonContainer", mapBox);
            Build.Set(screen, "_charButtonContainer", charBox);
            Build.Set(screen, "_replayButton", Build.Add<Touchable>(Build.Widget<UISprite>("Replay", replayBox.gameObject, 0, 0, 180, 80, true).gameObject));
            Build.Set(screen, "_mapButton", Build.Add<Touchable>(Build.Widget<UISprite>("MapButton", mapBox.gameObject, 0, 0, 180, 80, true).gameObject));
            Build.Set(screen, "_charButton", Build.Add<Touchable>(Build.Widget<UISprite>("Character", charBox.gameObject, 0, 0, 180, 80, true).gameObject));
            UILabel charLabel = Build.Widget<UILabel>("CharacterLabel", charBox.gameObject, 0, -60, 180, 30);
            Build.Add<UILocalize>(charLabel.gameObject);
            Build.Set(screen, "_charButtonLabel", charLabel);

            TouchManager touch = Build.Add<TouchManager>(Build.Obj("TouchManager", ui));
            Build.Set(touch, "ignoreObjectsBehind", true);
            Build.Set(touch, "_overrideMainCamera", uiCam);
        }

        // A container with one texture child per elf (named after GameCharacters.NAME); character images also get an
        // "UnlockedIndicator" with a label.
        static GameObject ElfChildren(string name, GameObject parent, bool withIndicator)
        {
            GameObject container = Build.Obj(name, parent);
            foreach (string elf in Elves)
            {
                GameObject child = Build.Widget<UITexture>(elf, container, 0, 0, 150, 150).gameObject;
                if (!withIndicator) continue;
                GameObject indicator = Build.Widget<UIWidget>("UnlockedIndicator", child, 50, 50, 60, 60).gameObject;
                Build.Widget<UILabel>("Label", indicator, 0, 0, 60, 30);
            }
            return container;
        }

        // A gesture (MotionMinigame) centred at (x, 0, 0), in view of a trail camera at (x, 0, -10): five points on a
        // circle of radius 3 (screen pixels (512, 614), (731, 455), (647, 198), (377, 198), (293, 455)).
        static GameObject Gesture(string name, float x, GameObject effect)
        {
            GameObject root = Build.Obj(name, null, x, 0, 0);
            MotionMinigame game = Build.Add<MotionMinigame>(root);
            GameObject[] points = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                float a = i * 2 * Mathf.PI / 5;
                points[i] = Build.Obj("Point" + i, root, 3 * Mathf.Sin(a), 3 * Mathf.Cos(a), 0);
                Build.Add<CircleCollider2D>(points[i]).radius = 0.6f;
            }
            game.Points = points;
            game.Flow = RendererChild("Flow", root);
            game.Glow = RendererChild("Glow", root);
            game.Frame = RendererChild("Frame", root);
            game.Background = RendererChild("Background", root);
            game.Effect = effect;
            game.Texture = new Texture2D(256, 256);
            return root;
        }

        static GameObject RendererChild(string name, GameObject parent)
        {
            GameObject go = Build.Obj(name, parent, 0, 0, 1);
            Build.Add<Renderer>(go);
            return go;
        }
    }
}
