/*
 * Runs the end of a completed level. StartScene picks the cutscene list and the elf from the
 * static LEVEL, plays the cutscenes one after another, and fades in menu music if it is not
 * already playing. After the last cutscene, the level is recorded in Persistence as completed, and
 * as newly unlocked on a first completion, and the completed screen is shown. The gesture methods
 * run a minigame between cutscenes: ShowNextGesture fades in the backgrounds and spawns it,
 * OnGestureDone fades everything out, and ClearGesture destroys it and plays the next cutscene.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using net.cape.legoelves.model;
using net.mivonor;

namespace net.cape.legoelves.view.endgamesequence
{

	public class EndGameSequence : SceneBase {
		public static Config.Levels LEVEL = Config.Levels.LEVEL_1;

		public static int levelStartGoldenBricksCollected = 0;
		public static bool levelSecretItemFound = false;
		
		// Public variables *************************************************
				
		public Camera trailCamera;
		public MouseTrail mouseTrail;
		
		public UITexture bgImage1;
		public UITexture bgImage2;

		[SerializeField] LevelCompletedScreen _levelCompletedScreen;
		
		public GameObject[] airGesturePrefabs;
		public GameObject[] earthGesturePrefabs;
		public GameObject[] fireGesturePrefabs;
		public GameObject[] waterGesturePrefabs;
		public GameObject[] skyraGesturePrefabs;
		
		// Private variables *************************************************
		
		private GameObject[] gestures;
		private string[] movies;
		private int movieIndex = 0;
		
		/// <summary>
		/// Starts at 1, so the first minigame spawned is gestures[1].
		/// </summary>
		private int getureIndex = 1;
		private bool gestureDone = false;
		
		private MotionMinigame currentGestureGame;
		
		private AudioSource ambienceSound;
		
		public override void StartScene() {
			STFAnalytics.LogEvent("LevelComplete", LEVEL.ToString());

			SetupLevel();
			PlayNextMovie();

			// A new loop starts at volume 0, and iTween fades it to the music category volume over
			// 1 second; with music off it stays silent.
			if (!SoundManager.instance.IsPlaying("music_menu_loop")) {
				AudioSource source = SoundManager.instance.PlaySound("music_menu_loop", true);
				source.volume = 0f;
				
				if (VolumeController.instance.GetCategoryVolume("music") > 0) {
					iTween.AudioTo(source.gameObject, VolumeController.instance.GetCategoryVolume("music"), 1f, 1f);
				}
			}
		}

		public override void TearDownScene() {
			base.TearDownScene();
			_levelCompletedScreen.Cleanup();

			// Dropping the texture references lets the UnloadUnusedAssets call that Main makes
			// after teardown free them.
			bgImage1.mainTexture = null;
			bgImage2.mainTexture = null;
		}
		
		void Update () {
		}
		
		// Private methods ********************************
		
		private void SetupLevel() {
			GameCharacters.NAME elfName = GameCharacters.NAME.Farran;
			// LEVEL_1 to LEVEL_5 map to the water, earth, fire, air and Skyra cutscenes; any other
			// value leaves movies null, which PlayNextMovie cannot index.
			switch(LEVEL) {
			case Config.Levels.LEVEL_1: { movies = EndGameSequencePaths.WaterCutscenes; elfName = GameCharacters.NAME.Naida; } break;
			case Config.Levels.LEVEL_2: { movies = EndGameSequencePaths.EarthCutscenes; elfName = GameCharacters.NAME.Farran; } break;
			case Config.Levels.LEVEL_3: { movies = EndGameSequencePaths.FireCutscenes; elfName = GameCharacters.NAME.Azari; } break;
			case Config.Levels.LEVEL_4: { movies = EndGameSequencePaths.AirCutscenes; elfName = GameCharacters.NAME.Aira; } break;
			case Config.Levels.LEVEL_5: { movies = EndGameSequencePaths.SkyraCutscenes; elfName = GameCharacters.NAME.Emily; } break;
			}

			_levelCompletedScreen.Init(elfName, LEVEL);
		}

		private void PlayNextMovie() {
			SoundManager.instance.StopSound("music_ambience_magic");
			
			Debug.Log("Playing movie: Cutscenes/" + movies[movieIndex]);
			// The movie path is relative, for example "Cutscenes/IZ_Gesture_3.mp4" for LEVEL_1.
			Handheld.PlayFullScreenMovie("Cutscenes/" + movies[movieIndex], Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
			movieIndex++;
			
			// PlayNextMovie and OnMovieDone call each other until all movies have played; with a
			// one-entry list, movieIndex becomes 1 and OnMovieDone goes straight to
			// OnFinalMovieDone.
			OnMovieDone();
		}
		
		private void OnMovieDone() {
			StartCoroutine(ShowOptions());
			
			if (movieIndex < movies.Length) {
				PlayNextMovie();
			} else {
				OnFinalMovieDone();
			}
		}
		
		private IEnumerator ShowOptions() {
			yield return new WaitForSeconds(2f);
		}
		
		private void ShowNextGesture() {
			ambienceSound = SoundManager.instance.PlaySound("music_ambience_magic", true);
			ambienceSound.volume = 0f;
			
			if (VolumeController.instance.GetCategoryVolume("music") > 0) {
				iTween.AudioTo(ambienceSound.gameObject, VolumeController.instance.GetCategoryVolume("music"), 1f, 1f);
			}
			
			gestureDone = false;
			mouseTrail.DrawTrail = true;
			
			// The first background fades in over 0.5 seconds, and StartGestureBgAnim starts the
			// second background's ping-pong pulse once that fade is done.
			TweenAlpha ta1 = UITweener.Begin<TweenAlpha>(bgImage1.gameObject, 0.5f);
			ta1.from = 0f; ta1.to = 1f;
			
			Invoke("StartGestureBgAnim", 0.5f);
			
			currentGestureGame = (Instantiate(gestures[getureIndex]) as GameObject).GetComponent<MotionMinigame>();
			currentGestureGame.trailCamera = trailCamera;
			
			getureIndex++;

		}
		
		private void StartGestureBgAnim() {
			TweenAlpha ta2 = UITweener.Begin<TweenAlpha>(bgImage2.gameObject, 0.8f);
			ta2.style = UITweener.Style.PingPong;
			ta2.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			ta2.from = 0f; ta2.to = 1f;
		}
		
		private void OnGestureDone() {
			Debug.Log("onGestureDone");
			gestureDone = true;
			mouseTrail.DrawTrail = false;
			mouseTrail.StopDrawing(0.2f);
			
			TweenAlpha ta1 = UITweener.Begin<TweenAlpha>(bgImage1.gameObject, 0.5f);
			ta1.to = 0f;
			
			TweenAlpha ta2 = UITweener.Begin<TweenAlpha>(bgImage2.gameObject, 0.5f);
			ta2.to = 0f;
			
			TweenAlpha ta3 = UITweener.Begin<TweenAlpha>(currentGestureGame.gameObject, 0.5f);
			ta3.to = 0f;
			
			iTween.AudioTo(ambienceSound.gameObject, 0f, 1f, 0.5f);
			
			// Waits 1 second so the 0.5-second fades end before the minigame is destroyed.
			Invoke("ClearGesture", 1f);
		}
		
		private void ClearGesture() {
			currentGestureGame.TearDown();
			Destroy(currentGestureGame.gameObject); 
			mouseTrail.Clear();
			PlayNextMovie();
		}
		
		private void OnFinalMovieDone() {
			// Both checks use the list read before either write, so a first completion adds LEVEL
			// to both UNLOCKED and COMPLETED_LEVEL, and a replay adds it to neither; Character
			// later removes UNLOCKED entries that match its fact ids.
			var charactersCompletedLevel = Persistence.Instance().GetValues(Persistence.Keys.COMPLETED_LEVEL);

			// Log character as 'new' unless it's a replay
			if (!charactersCompletedLevel.Contains(LEVEL.ToString())) {
				Persistence.Instance().AddValue(Persistence.Keys.UNLOCKED, LEVEL.ToString());
			}

			// Add character to completed list
			if (!charactersCompletedLevel.Contains(LEVEL.ToString())) {
				Persistence.Instance().AddValue(Persistence.Keys.COMPLETED_LEVEL, LEVEL.ToString());
			}

			_levelCompletedScreen.Show();
		}
	}

}
