/*
 * Runs the puzzle scene for the level in the static LEVEL: ShowPuzzle loads the matching puzzle
 * prefab from Resources under puzzleHolder, picks the mouse trail style and gesture prefab, and
 * fades the background in. A solution button fades in after five seconds without brick activity
 * and, once clickable, triggers AutoSolve. On completion the gesture minigame is instantiated;
 * Update polls it until its out animation finishes, then the logo is shown and, three seconds
 * later, the gesture is destroyed and the end sequence scene is loaded with the same level.
 */
using UnityEngine;
using System.Collections;
using System;
using cape;
using net.mivonor;
using net.cape.legoelves.view.endgamesequence;
using net.cape.legoelves.view;
using net.cape.legoelves.puzzle;

namespace net.cape.legoelves.puzzle {
public class PuzzleGame : SceneBase {

	private const string puzzlepath = "puzzles/";

	[SerializeField] private UIEventTrigger _solutionButton;
	[SerializeField] MouseTrail mouseTrail;
	[SerializeField] UISprite background;
	[SerializeField] GameObject airGesturePrefab;
	[SerializeField] GameObject earthGesturePrefab;
	[SerializeField] GameObject fireGesturePrefab;
	[SerializeField] GameObject waterGesturePrefab;
	[SerializeField] GameObject skyraGesturePrefab;
	[SerializeField] Camera trailCamera;
	[SerializeField] GameObject puzzleHolder;

	private string airPuzzlePath = puzzlepath+"Puzzle_Air";
	private string earthPuzzlePath = puzzlepath+"Puzzle_Earth";
	private string firePuzzlePath = puzzlepath+"Puzzle_Fire";
	private string waterPuzzlePath = puzzlepath+"Puzzle_Water";
	private string skyraPuzzlePath = puzzlepath+"Puzzle_Skyra";
	String currentPuzzlePath;
	Puzzle currentPuzzle;
	/// <summary>
	/// Static, so it outlives scene changes and can be set before this scene starts; defaults to
	/// LEVEL_5.
	/// </summary>
	public static Config.Levels LEVEL = Config.Levels.LEVEL_5;

	GameObject currentGesture;
	MotionMinigame currentGestureGame;
	/// <summary>
	/// Keeps the Update poll from running OnGestureDone more than once.
	/// </summary>
	bool isGestureDone;
	private bool _isPuzzleCompleted;
	/// <summary>
	/// Once true, no further fade-in is scheduled; nothing resets it.
	/// </summary>
	private bool _isSolutionButtonVisible = false;

	public void Start() {
		background.alpha = 0;
		_solutionButton.GetComponent<UIWidget>().alpha = 0;
		ShowPuzzle ();
		
		EventDelegate.Add(_solutionButton.onClick, HandleAutoSolveSolution);
		// Stays unclickable until its fade-in finishes in HandleSolutionButtonAppear.
		_solutionButton.collider.enabled = false;
	}

	override public void TearDownScene() {
		base.TearDownScene();
		
		currentPuzzle.TearDown();
	}

	public void Update () {
		// Polled each frame because the minigame's end is exposed only as the AnimOutComplete
		// flag.
		if(currentGestureGame != null && currentGestureGame.AnimOutComplete && !isGestureDone) {
			OnGestureDone();
		}
	}

	public void ShowPuzzle () {
		// A level without a case here leaves the path and gesture unset.
		switch (LEVEL) {
		case Config.Levels.LEVEL_1:
			mouseTrail.trails = MouseTrail.Trails .Water;
			currentPuzzlePath = waterPuzzlePath;
			currentGesture = waterGesturePrefab;
			break;
		case Config.Levels.LEVEL_2:
			mouseTrail.trails = MouseTrail.Trails .Nature;
			currentPuzzlePath = earthPuzzlePath;
			currentGesture = earthGesturePrefab;
			break;
		case Config.Levels.LEVEL_3:
			mouseTrail.trails = MouseTrail.Trails .Fire;
			currentPuzzlePath = firePuzzlePath;
			currentGesture = fireGesturePrefab;
			break;
		case Config.Levels.LEVEL_4:
			mouseTrail.trails = MouseTrail.Trails.Wind;
			currentGesture = airGesturePrefab;
			currentPuzzlePath = airPuzzlePath;
			break;
		case Config.Levels.LEVEL_5: 
			mouseTrail.trails = MouseTrail.Trails.Friendship;
			currentPuzzlePath = skyraPuzzlePath;
			currentGesture = skyraGesturePrefab;
			break;
		}

		// Resources paths are relative to a Resources folder, e.g. puzzles/Puzzle_Water for
		// LEVEL_1.
		GameObject genericPuzzle = NGUITools.AddChild(puzzleHolder, (GameObject)Resources.Load(currentPuzzlePath));
		currentPuzzle = genericPuzzle.GetComponent<Puzzle>();
		currentPuzzle.transform.localPosition = new Vector3(-560f, 338f, 0);
		currentPuzzle.StartPuzzle(LEVEL);
		// Attached after StartPuzzle, so events raised inside StartPuzzle itself reach no handler
		// here.
		currentPuzzle.OnPuzzleComplete += HandlePuzzleComplete;
		currentPuzzle.OnBrickSet += SetSolutionButtonTimer;
		currentPuzzle.OnBrickPickedUp += SetSolutionButtonTimer;

		TweenAlpha bgTween = TweenAlpha.Begin<TweenAlpha>(background.gameObject, 0.5f);
		bgTween.delay = 0;
		bgTween.from = 0;
		bgTween.to = 0.6f;

		// Started by name because StopCoroutine(string) only stops coroutines started by string.
		StartCoroutine("StartInitialSolutionButtonTimer");
	}

	private IEnumerator StartInitialSolutionButtonTimer() {
		// If no brick is set or picked up within 5 s, the inactivity countdown starts anyway.
		yield return new WaitForSeconds(5f);
		SetSolutionButtonTimer();
	}

	/// <summary>
	/// Restarts the 5 s countdown on each brick event, so the button begins to show only after 5 s
	/// without activity, then 1.5 s tween delay and 0.5 s fade. Also cancels the initial timer, so
	/// the first brick event takes over from it.
	/// </summary>
	private void SetSolutionButtonTimer() {
		StopCoroutine("StartInitialSolutionButtonTimer");
		if(_isPuzzleCompleted || _isSolutionButtonVisible) return;

		StopCoroutine("FadeInSolutionButton");
		StartCoroutine("FadeInSolutionButton");
	}

	IEnumerator FadeInSolutionButton() {
		if(_isPuzzleCompleted || _isSolutionButtonVisible) yield break;

		yield return new WaitForSeconds(5);
		TweenAlpha tween = TweenAlpha.Begin<TweenAlpha>(_solutionButton.gameObject, 0.5f);
		tween.delay = 1.5f;
		tween.from = 0;
		tween.to = 1;
		EventDelegate.Add(tween.onFinished, HandleSolutionButtonAppear);

		// Set when the tween starts, not when it ends, so later brick events stop rescheduling it.
		_isSolutionButtonVisible = true;
	}

	private void HandleSolutionButtonAppear() {
		_solutionButton.collider.enabled = true;
	}

	private void HandleAutoSolveSolution() {
		_solutionButton.collider.enabled = false;
		currentPuzzle.AutoSolve();
	}

	public void HandlePuzzleComplete()
	{
		// Keeps SetSolutionButtonTimer from scheduling new fade-ins.
		_isPuzzleCompleted = true;
		_solutionButton.gameObject.SetActive(false);
		_solutionButton.collider.enabled = false;
		SoundManager.instance.PlaySound("fx_puzzle_complete");

		TweenAlpha tween = TweenAlpha.Begin<TweenAlpha>(_solutionButton.gameObject, 0.3f);
		tween.to = 0;
	
		Debug.Log("Handle Puzzle Complete");
		
		mouseTrail.DrawTrail = true;
		currentPuzzle.ShowGlow();
		// The gesture prefab chosen in ShowPuzzle is instantiated without a parent and must carry
		// a MotionMinigame.
		currentGestureGame = ((GameObject)Instantiate(currentGesture)).GetComponent<MotionMinigame>();
		currentGestureGame.trailCamera = this.trailCamera;
		currentGestureGame.StartHelpSequence();
	}
	
	void OnGestureDone () {
		SoundManager.instance.PlaySound("fx_sign_logo_appears");
		Debug.Log("onGestureDone");
		isGestureDone = true;
		mouseTrail.DrawTrail = false;
		mouseTrail.StopDrawing(0.2f);
		TweenAlpha tween = TweenAlpha.Begin<TweenAlpha>(currentGestureGame.gameObject, 0.5f);
		tween.to = 0;
		currentPuzzle.ShowLogo();
		// ClearGesture runs 3 s later, after the 0.5 s gesture fade has finished.
		Invoke ("ClearGesture", 3f);
	}

	void ClearGesture () {
		Destroy(currentGestureGame.gameObject);
		mouseTrail.Clear ();
		// Hands the level to the end sequence through its own static field before the scene
		// switch.
		EndGameSequence.LEVEL = LEVEL;
		Main.Instance.GotoScene("GameEndSequence");
	}
	
}
}
