using UnityEngine;
using System.Collections;
using System;
using net.cape.legoelves.model;
using System.Linq;
using System.Collections.Generic;
using net.cape.legoelves.view;
using net.cape.legoelves.view.options;
using net.cape.legoelves.view.common;
using net.mivonor;

namespace net.cape.legoelves
{
	/// <summary>
	/// Persistent controller. It survives scene loads, owns the options popup and the transition
	/// cover, and records every scene entered in NavigationHistory.
	/// </summary>
	public class Main : MonoBehaviour {
		private SiteMap _model;
		private const string FLURRY_KEY_ANDROID = "YOUR_FLURRY_ANDROID_KEY";
		private const string FLURRY_KEY_IOS = "YOUR_FLURRY_IOS_KEY";
		
		// Variables ********************************************************
		
		public string CurrentSceneName { get { return currentSceneName; } }
		private string currentSceneName = string.Empty;
		
		// Non-GUI
		private static Main _instance = null;
		[SerializeField]
		List<GameObject> _persistentObjects = new List<GameObject>();
		private SceneBase currentScene;

		[SerializeField]
		private OptionsPopup _optionsPopup;
		[SerializeField]
		private SceneTransition _sceneTransition;

		/// <summary>
		/// Stays true for the whole of SceneShift. GotoScene and ReloadScene calls made in the
		/// meantime are dropped, not queued.
		/// </summary>
		bool _isChangingScene = false;

		/// <summary>
		/// Retrieve the reference to the singleton
		/// </summary>
		public static Main Instance {
			get {
				if (_instance == null) {
					// Falls back to searching the loaded scenes when accessed before Awake has
					// run.
					_instance = FindObjectOfType<Main>();
				
					// Make sure the object does not go away on scene changes
					DontDestroyOnLoad(_instance);
				}
			
				return _instance;
			}
		}
		
		void Awake() {
			if (_instance == null) {
				_instance = this; // This will be the first instance of the game
			} else if (_instance != this) {
				// A reloaded start scene brings a second Main; the first one stays in charge.
				Destroy(gameObject);
				return;
			}
			
			Debug.Log(" ### Running Architecture: "+IntPtr.Size+" ### ");
			
			STFAnalytics.StartSession(FLURRY_KEY_ANDROID, FLURRY_KEY_IOS, FLURRY_KEY_IOS);
			
			// Only the first launch picks a language: the system language if Localization knows
			// it, otherwise English. After that the saved choice wins.
			if (!Persistence.Instance().HasLocale()) {
				string systemLang = Application.systemLanguage.ToString();
				if (!Localization.knownLanguages.Contains(systemLang)) {
					systemLang = SystemLanguage.English.ToString();
				}
				Persistence.Instance().Locale = systemLang;
			}
			
			Localization.language = Persistence.Instance().Locale;
			// Each sound category is either fully on or fully off: volume 1 when enabled, 0 when
			// disabled.
			VolumeController.instance.SetCategoryVolume("music", Persistence.Instance().MusicEnabled? 1 : 0);
			VolumeController.instance.SetCategoryVolume("effect", Persistence.Instance().EffectsEnabled? 1 : 0);
            SetModel();
			DontDestroyOnLoad(this.gameObject);

			// The listed objects must outlive scene loads along with this controller.
			_persistentObjects.ForEach(o => {
				DontDestroyOnLoad(o);
			});

			// Lets the active scene react, for instance by blocking its own input, while the
			// options popup is open.
			_optionsPopup.OnOpen += (sender, e) => {
				if (currentScene != null) {
					currentScene.PopOverDisplayed(true);
				}
			};
			_optionsPopup.OnClose += (sender, e) => {
				if (currentScene != null) {
					currentScene.PopOverDisplayed(false);
				}
			};
		}
		
		/// <summary>
		/// This is called after all objects in the scene have been initialized
		/// </summary>
		void Start () {
			// Load the first scene
			GotoScene(Application.loadedLevelName);
			// The popup starts hidden. SceneShift shows it again after a load if the sitemap gives
			// that scene an options menu.
			ShowOptions(false);
		}

		public void GotoScene(string scenename) {
			Debug.Log("Main > GotoScene: " + scenename);

			if (_isChangingScene) {
				return;
			}

			StartCoroutine(SceneShift(scenename));
		}

		public void ReloadScene() {
			if (_isChangingScene) {
				return;
			}

			// force reloads even when the target is the current scene, which SceneShift otherwise
			// skips.
			StartCoroutine(SceneShift(CurrentSceneName, force: true));
		}

		
		/// <summary>
		/// Switches between different screens
		/// </summary>
		IEnumerator SceneShift(string scenename, bool force = false) {
			Debug.Log("Main > SceneShift, CurrentSceneName: " + CurrentSceneName);
			if (scenename == CurrentSceneName && !force) { yield break; }

			_isChangingScene = true;

			// Show transition screen
			_sceneTransition.Show();

			// Waits out the 0.7 s cover fade-in, so the load happens behind a fully opaque cover.
			yield return new WaitForSeconds(0.7f);

			if (currentScene != null) {
				currentScene.TearDownScene();
			}

			// Runs after TearDownScene, so assets the old scene released can be freed before the
			// next load.
			Resources.UnloadUnusedAssets();
			Application.LoadLevel(scenename);

			// It's required to wait until levelLoad is done
			while (Application.isLoadingLevel) {
				yield return null;
			}

			// Assign the new CurrentSceneName so we have it available after load
			currentSceneName = scenename;
			// The loaded scene is expected to contain a SceneBase, because StartScene is called on
			// it below.
			currentScene = FindObjectOfType<SceneBase>();
			NavigationHistory.Add(scenename);

			// Handle the options menu according to config
			DisplayGlobalNavigation(Model.HasOptionsMenu(CurrentSceneName));

			// Hide options
			_optionsPopup.Reset();

			// Hide the transition screen
			_sceneTransition.Hide();
			
			// Input stays blocked until the 0.7 s fade-out has finished, and only then does the
			// scene start.
			yield return new WaitForSeconds(0.7f);

			// Enable touch input
			_isChangingScene = false;

			currentScene.StartScene();
		}

		public SiteMap Model { 
			get { return _model; } 
		}

		private void SetModel() {
			_model = gameObject.AddComponent<SiteMap>();
            _model.LoadMap("data/sitemap");
		}

		public void DisplayGlobalNavigation(bool show) {
			// DisplayGlobalNavigation and ShowOptions toggle the same popup object.
			_optionsPopup.gameObject.SetActive(show);
		}
		public void ShowOptions(bool show) {
			_optionsPopup.gameObject.SetActive(show);
		}

		public List<string> NavigationHistory {
			get { return _navigationHistory; }
		}
		private List<string> _navigationHistory = new List<string>();
		

	}
}
