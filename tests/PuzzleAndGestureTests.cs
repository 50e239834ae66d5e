// Jobs 12-14: the brick puzzle, the gesture (MotionMinigame) and the magic trails (MouseTrail).
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Example;
using net.cape.legoelves.puzzle;

public class PuzzleAndGestureTests : GameTest
{
    // The gesture's five points on screen (see LevelScenes.Gesture).
    static readonly string[] Points = { "512,614", "731,455", "647,198", "377,198", "293,455" };

    static void Trace(int hits) { Program.Drag(Points[0], Enumerable.Range(1, hits - 1).Select(i => Points[i % 5]).ToArray()); }

    // "Puzzles" as a finished level loads it (additively) for that level; bricks have animated on.
    static Puzzle StartPuzzle(Config.Levels level)
    {
        PuzzleGame.LEVEL = level;
        Application.LoadLevelAdditive("Puzzles");
        Host.Run(2.5f);
        return Find<Puzzle>();
    }

    // The screen point where a brick belongs.
    static string PlaceOf(Brick b)
    {
        Transform puzzle = b.transform.parent, board = puzzle.FindChild("Board");
        Vector3 w = puzzle.TransformPoint(b.SolutionPosition(board.localPosition.x, board.localPosition.y));
        Vector3 s = Go("UIRoot_Puzzles").transform.FindChild("UICamera").camera.WorldToScreenPoint(w);
        return s.x.ToString(CultureInfo.InvariantCulture) + "," + s.y.ToString(CultureInfo.InvariantCulture);
    }

    [Fact]
    public void BricksDraggedToTheirPlacesCompleteThePuzzleThenGestureLogoAndLevelEnd()
    {
        Puzzle puzzle = StartPuzzle(Config.Levels.LEVEL_1);
        Brick[] bricks = Object.FindObjectsOfType<Brick>();
        Assert.Equal(4, bricks.Length);
        Assert.All(bricks, b => Assert.Equal(1f, b.GetComponent<UIWidget>().alpha));
        int set = 0, picked = 0;
        puzzle.OnBrickSet += () => set++;
        puzzle.OnBrickPickedUp += () => picked++;
        foreach (Brick b in bricks) Program.Drag(b.name, PlaceOf(b), PlaceOf(b));
        Assert.Equal((4, 4), (set, picked));
        Assert.All(bricks, b => Assert.True(b.IsPlaced));
        Host.Run(1f);
        Assert.NotNull(Go("Glow"));
        Assert.NotNull(Find<MotionMinigame>());
        Trace(15);
        Host.Run(4f);
        Assert.Equal(1f, Go("Logo").GetComponent<UIWidget>().alpha, 2);
        Host.Run(4f);
        Assert.Equal("GameEndSequence", Application.loadedLevelName);
        Assert.Equal(Config.Levels.LEVEL_1, net.cape.legoelves.view.endgamesequence.EndGameSequence.LEVEL);
    }

    [Fact]
    public void SolutionButtonWaitsForFiveIdleSecondsAndAutoSolves()
    {
        StartPuzzle(Config.Levels.LEVEL_2);
        Collider button = Go("SolutionButton").collider;
        Host.Run(6f);
        Brick moved = Find<Brick>();
        Program.Drag(moved.name, "900,700"); // picked up and dropped away from its place: the wait restarts
        Assert.False(moved.IsPlaced);
        Host.Run(5f);
        Assert.False(button.enabled);
        Host.Run(3f);
        Assert.True(button.enabled);
        Tap("SolutionButton", 3f);
        Assert.All(Object.FindObjectsOfType<Brick>(), b => Assert.True(b.IsPlaced));
        Assert.NotNull(Find<MotionMinigame>());
        Assert.False(Go("SolutionButton") != null);
    }

    [Fact]
    public void GestureCountsTracedPointsDrainsOnReleaseHelpsWhenIdleAndPlaysItsOutro()
    {
        StartPuzzle(Config.Levels.LEVEL_1);
        Find<Puzzle>().HandleOnBoardComplete();
        Host.Tick();
        MotionMinigame g = Find<MotionMinigame>();
        Program.Drag(Points[0], Points[0], Points[1], Points[2]);
        Assert.Equal(3f - 4f / 30f, Field<float>(g, "hits"), 2); // one released frame drained
        Assert.False(Field<bool>(g, "isHelping"));
        Host.Run(0.5f);
        Assert.InRange(Field<float>(g, "hits"), 0.7f, 0.9f);
        Host.Run(3f);
        Assert.True(Field<bool>(g, "isHelping"));
        Trace(15);
        Assert.True(g.Complete);
        Assert.True(Sound.IsPlaying("fx_gesture_base_loop"));
        Host.Run(2f);
        Assert.True(Sound.IsPlaying("fx_gesture_end"));
        Assert.False(Sound.IsPlaying("fx_gesture_growing_loop"));
        Assert.False(g.AnimOutComplete);
        Host.Run(1.2f);
        Assert.True(g.AnimOutComplete);
    }

    [Fact]
    public void TrailFollowsTheHeldPointerFadesAfterReleaseAndDrawsHintsAndPaths()
    {
        StartPuzzle(Config.Levels.LEVEL_2); // Farran's level: the nature trail
        Find<Puzzle>().HandleOnBoardComplete(); // the puzzle turns player drawing on
        Host.Tick();
        Camera cam = Go("PuzzleTrailCamera").camera;
        Host.SetMouse(100, 100, true);
        Host.Tick();
        GameObject trail = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name.StartsWith("NatureTrail")).gameObject;
        Host.SetMouse(200, 150, true);
        Host.Tick();
        Assert.True(Vector3.Distance(cam.ScreenToWorldPoint(new Vector3(200, 150, 10)), trail.transform.position) < 0.01f);
        Host.SetMouse(200, 150, false);
        Host.Run(4.8f);
        Assert.True(trail != null);
        Host.Run(0.4f);
        Assert.True(trail == null);

        Vector3 centre = new Vector3(50001, 1, 0);
        MouseTrail.instance.DrawHint(centre, 2f, 1f);
        Host.Run(2.5f);
        Assert.True(Vector3.Distance(centre, Find<HintController>().transform.position) < 0.05f);
        CharacterTrailController path = MouseTrail.instance.DrawPath(new[] { new Vector3(50000, 0, 0), new Vector3(50002, 0, 0) }, 4f);
        int ends = 0;
        path.OnPathComplete += c => ends++;
        Host.Run(1f);
        Assert.Equal(1, ends);
        Assert.Equal(50002f, path.transform.position.x, 2);
    }
}
