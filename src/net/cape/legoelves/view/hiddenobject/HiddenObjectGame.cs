/*
 * Runs one hidden-object level. Start scans the scene for "Itempos" and "Golden" dummies, fills
 * them with graphics listed in a text asset, and picks ten items (possibly one secret) plus the
 * unfound golden bricks; DoGameIntro then pans the camera and fills five statusbar slots. A tap
 * counts only if the camera stayed still; each found item leaves itemsToFind and the next waiting
 * item takes its slot. When itemsToFind empties, the camera returns and the Puzzles scene loads
 * additively. The flags searchAllowed, isHinting, introDone and showingExit gate input through the
 * intro, hints and exit popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using net.cape.legoelves.model;
using net.cape.legoelves.puzzle;
using net.cape.legoelves.view.common;
using net.cape.legoelves.view;
using net.cape.legoelves.view.endgamesequence;
using net.mivonor;

namespace net.cape.legoelves.view.hiddenobject
{
	public class HiddenObjectGame : SceneBase
	{
		[SerializeField] private Config.Levels _levelName;
		[SerializeField] private GameObject levelHolder;
		[SerializeField] private TextAsset listOfItems;
		[SerializeField] private HiddenObjectHint hintManager;
		[SerializeField] private HintElfPanel elfPanel;
		[SerializeField] private GameCharacters.NAME _levelElfName;
		[SerializeField] private ParticleSystem itemFoundParticles;
		[SerializeField] private TouchManager touchManager;
		[SerializeField] private YesNoPopup exitPopup;

		private string RESOURCES_SUBFOLDER = "hiddenobjectgame/";
		private int NB_ITEMS_TO_FIND = 10;
		/// <summary>
		/// Only the first MAX_ITEMS_IN_INVENTORY entries of itemsToFind are shown in statusbar
		/// slots and can be found; later entries wait in order behind them.
		/// </summary>
		private int MAX_ITEMS_IN_INVENTORY = 5;

		private bool introDone;
		private bool showingExit;

		[SerializeField] private AudioClip ambienceFrontClip;
		private AudioSource ambienceFront;
		[SerializeField] private AudioClip ambienceAwayClip;
		private AudioSource ambienceAway;
		private AudioSource backgroundMusic;
		private float generalAmbienceVolume = 1.0f;

		/// <summary>
		/// Holds every built item not yet chosen; Start draws the ten items to find out of it, and
		/// what remains stays placed in the scene but is never matched.
		/// </summary>
		private List<HiddenItem> hiddenItemsPool;
		private List<HiddenItem> itemsToFind;
		private HiddenItem secretItem;
		
		private List<HiddenItem> goldenBricksToFind;

		private HiddenStatusbar statusbar;
		private GoldenBrickPopup gbPopup;
		private CameraController cameraController;
		private PinchController pinchController;
		private bool searchAllowed;
		private bool isHinting;
		private bool isComplete;

		#region Setup

		/// <summary>
		/// Stops the looping music and ambience that DoGameIntro started; the null checks match the
		/// ones DoGameIntro uses before playing each clip.
		/// </summary>
		public override void TearDownScene ()
		{
			base.TearDownScene ();
			statusbar.CleanUp ();
			gbPopup.CleanUp ();
			SoundManager.instance.StopSound("music_gameplay");
			if (ambienceAwayClip != null) {
				SoundManager.instance.StopSound(ambienceAwayClip);
			}
			if (ambienceFrontClip != null) {
				SoundManager.instance.StopSound(ambienceFrontClip);
			}
		}

		private void Start ()
		{
			Debug.Log("HiddenObjectGame init start...");

			STFAnalytics.LogEvent ("LevelStarted", _levelName.ToString ());
			introDone = false;
			showingExit = false;

			cameraController = FindObjectOfType<CameraController> ();
			pinchController = FindObjectOfType<PinchController>();
			pinchController.SetEnabled(false);

			searchAllowed = false;
			isHinting = false;
			// Static flags read by EndGameSequence are reset here so values from an earlier level
			// do not carry over.
			EndGameSequence.levelSecretItemFound = false;

			statusbar = FindObjectOfType<HiddenStatusbar> ();
			statusbar.OnMapReleased += OnMapReleased;
			statusbar.OnHintReleased += OnHintReleased;
			gbPopup = FindObjectOfType<GoldenBrickPopup> ();

			//init all items and refs
			Dictionary<string, List<GameObject>> itemPositions = new Dictionary<string, List<GameObject>>();
			List<GameObject> goldenBricks = new List<GameObject>();
			GameObject[] allGos = FindObjectsOfType<GameObject>();
			foreach(GameObject g in allGos)
			{
				// Dummies named like "Itempos_<key>_<factor>..." are grouped by the token after
				// the first underscore; the name must be longer than seven characters for the
				// prefix test.
				if(g.name.Length>7 && g.name.Substring(0, 7) == "Itempos")
				{
					string key = g.name.Split(new string[]{"_"}, StringSplitOptions.None)[1];
					if(!itemPositions.ContainsKey(key)){
						itemPositions.Add(key, new List<GameObject>());
					}
					itemPositions[key].Add(g);
				}
				else if(g.name.Length==7 && g.name.Substring(0, 6) == "Golden")
				{
					// A golden brick dummy has a name of exactly seven characters starting with
					// "Golden"; that full name becomes the brick id saved once it is found.
					goldenBricks.Add(g);
				}
			}

			string prefix = Config.LevelPrefixes[(int)_levelName];

			//get "hint list" for this level
			string path = RESOURCES_SUBFOLDER + "items/";
			string[] lines = listOfItems.text.Split('\n');
			Dictionary<string, List<string>> resourcesForLevel = new Dictionary<string, List<string>>();
			foreach(string l in lines)
			{
				// Only asset-list lines under this level's prefix count. A line ending in
				// "hiddenobjectgame/items/<prefix>_cup_2.png" gives resourcePath
				// "hiddenobjectgame/items/<prefix>_cup_2" (extension dropped) and key "cup", the
				// same key form the dummies use.
				if(l.Contains(path + prefix)){
					string[] pathParts = l.Split(new string[]{"/"}, StringSplitOptions.None);
					string fileName = pathParts[pathParts.Length-1];
					string resourcePath = path + fileName.Split(new string[]{"."}, StringSplitOptions.None)[0];
					string key = fileName.Split(new string[]{"_"}, StringSplitOptions.None)[1];
					if(!resourcesForLevel.ContainsKey(key)){
						resourcesForLevel.Add(key, new List<string>());
					}
					resourcesForLevel[key].Add(resourcePath);
				}
			}

			//init gfx for current level based on designer-positioned dummies
			hiddenItemsPool = new List<HiddenItem>();
			// For each key, dummies are drawn in random order and paired with that key's resources
			// in list order, so which dummy shows which graphic changes between runs; dummies
			// beyond the resource count get no item and only log a warning.
			foreach(string key in itemPositions.Keys)
			{
				int groupHiddenItemId = 0;
				while(itemPositions[key].Count>0)
				{
					int rndPosId = UnityEngine.Random.Range(0, itemPositions[key].Count);
					GameObject positionDummy = itemPositions[key][rndPosId];
					itemPositions[key].RemoveAt(rndPosId);

					if(resourcesForLevel.ContainsKey(key) && resourcesForLevel[key].Count>groupHiddenItemId){

						//add object to pool
						GameObject go = (GameObject)Instantiate(Resources.Load( RESOURCES_SUBFOLDER + "Item"));
						go.transform.parent = positionDummy.transform;
						go.transform.localPosition = Vector3.zero;

						//object's game logic
						HiddenItem hi = go.AddComponent<HiddenItem>();
						hiddenItemsPool.Add(hi);
						HiddenItemSettings his = positionDummy.GetComponent<HiddenItemSettings>();
						Color mainColor;
						Color emmesiveColor;
						if(his!=null){
							mainColor = his.mainColor;
							emmesiveColor = his.emmesiveColor;
						} else {
							mainColor = Color.white;
							emmesiveColor = new Color(.2f, .2f, .2f, 0);
						}

						//get desired tweenfactor
						string itemId = positionDummy.name.Split(new string[]{"_"}, StringSplitOptions.None)[2];
						string itemFactor = itemId.Split(new string[]{" "}, StringSplitOptions.None)[0];
						float twTime = int.Parse(itemFactor.Substring(1)) / 100f;
						
						hi.Init(resourcesForLevel[key][groupHiddenItemId], twTime, mainColor, emmesiveColor);
						hi.OnPressed += OnItemPressed;

						//update index
						groupHiddenItemId++;
						
					} else {
						Debug.LogWarning("WARNING!!! HiddenItem gfx not found. key:"+key+" groupHiddenItemId:"+groupHiddenItemId);
					}
				}
			}
			goldenBricksToFind = new List<HiddenItem>();
			// Golden bricks are saved per level under index level + 1; bricks already saved are
			// hidden and get no item.
			string[] alreadyFoundGoldenBricks = Persistence.Instance().GetValues(Persistence.Keys.GOLDEN_BRICKS, (int)_levelName+1);
			for(int gi=0; gi<goldenBricks.Count; gi++)
			{
				GameObject g = goldenBricks[gi];
				if(!alreadyFoundGoldenBricks.Contains(g.name)){
					GameObject go = (GameObject)Instantiate(Resources.Load( RESOURCES_SUBFOLDER + "Item"));
					go.transform.parent = g.transform;
					go.transform.localPosition = Vector3.zero;
					HiddenItem hi = go.AddComponent<HiddenItem>();
					goldenBricksToFind.Add(hi);
					hi.Init(RESOURCES_SUBFOLDER + "golden/GoldenBrick", 0f, Color.yellow, new Color(.4f, .4f, .4f, 0), .45f);
					hi.id = g.name;
					hi.OnPressed += OnGoldenBrickPressed;
				} else {
					g.SetActive(false);
				}
			}

			//select X random items to find
			itemsToFind = new List<HiddenItem>();
			ObjectToSecretMap map = new ObjectToSecretMap ();
			List<string> possibleSecrets = map.SecretsNotFound (Config.LevelCharacterNames [(int)_levelName]);
			// Every pooled item whose id is an unfound secret for this level's character leaves
			// the pool, so at most the randomly selected one can appear; it is kept in secretItem.
			// Walking i backwards keeps RemoveAt(i) from skipping entries, and removing the
			// matched name lets each secret match only once.
			if (possibleSecrets.Count > 0) {
				int rnd = UnityEngine.Random.Range (0, possibleSecrets.Count);
				string selectedSecret = possibleSecrets [rnd];
				for (int i = hiddenItemsPool.Count - 1; i >= 0; i--) {
					for(int j = 0; j < possibleSecrets.Count; j++) {
						if (possibleSecrets[j] == hiddenItemsPool[i].id) {
							if(possibleSecrets[j] == selectedSecret) {
								secretItem = hiddenItemsPool[i];
							}
							possibleSecrets.RemoveAt(j);
							hiddenItemsPool.RemoveAt(i);
							break;
						}
					}
				}
			}
			// Draws NB_ITEMS_TO_FIND distinct items at random from what is left in the pool, with
			// no repeats because each draw is removed.
			while(itemsToFind.Count<NB_ITEMS_TO_FIND){
				int rndIndex = UnityEngine.Random.Range(0, hiddenItemsPool.Count);
				itemsToFind.Add(hiddenItemsPool[rndIndex]);
				hiddenItemsPool.RemoveAt(rndIndex);
			}
			// The secret item overwrites one random entry, so the list stays at ten and the secret
			// can land in any position, visible at once or waiting.
			if(secretItem!=null){
				int rndSecretIndex = UnityEngine.Random.Range(0, itemsToFind.Count);
				itemsToFind.RemoveAt(rndSecretIndex);
				itemsToFind.Insert(rndSecretIndex, secretItem);
			}

			//completing level init
			for (int i = 0; i < levelHolder.transform.childCount; i++)
			{
				Transform ch = levelHolder.transform.GetChild(i);
				// Level geometry children, whose first three characters equal the prefix plus an
				// underscore, become touchable. Each gets its own material copy so the render
				// queue change stays local; for example, z = 12.6 gives queue 1012.
				if (ch.name.Substring(0, 3) == prefix + "_")
				{
					ch.gameObject.AddComponent<MeshCollider>();
					ch.gameObject.AddComponent<Touchable>();
					ch.renderer.material = new Material(ch.renderer.material);
					ch.renderer.material.renderQueue = (int)(1000+ch.position.z);
				}
			}

			// Counts bricks already found as ten minus those still hidden; for example, 7
			// remaining gives 3.
			int golderBrickAlreadyFound = 10 - goldenBricksToFind.Count;
			gbPopup.Init(golderBrickAlreadyFound, (int)_levelName);
			EndGameSequence.levelStartGoldenBricksCollected = golderBrickAlreadyFound;

			exitPopup.OnYes += OnMapConfirmed;
			exitPopup.OnNo += OnMapCancelled;

			Debug.Log("HiddenObjectGame init done... starting intro...");
			StartCoroutine(DoGameIntro());
		}

		private IEnumerator DoGameIntro()
		{
			// The gameplay music restarts at zero volume and fades to the music category volume
			// over one second; the fade is skipped when that category is muted.
			if (SoundManager.instance.IsPlaying ("music_gameplay")) {
				SoundManager.instance.StopSound ("music_gameplay");
			}
			backgroundMusic = SoundManager.instance.PlaySound ("music_gameplay", true);
			backgroundMusic.volume = 0;
			if (VolumeController.instance.GetCategoryVolume ("music") > 0) {
				iTween.AudioTo (backgroundMusic.gameObject, VolumeController.instance.GetCategoryVolume ("music"), 1.0f, 1);
			}

			if (ambienceFrontClip != null) {
				// Front ambience starts silent here because Update sets its volume every frame
				// from the camera position.
				ambienceFront = SoundManager.instance.PlaySound(ambienceFrontClip, true);
				ambienceFront.volume = 0;
			}
			if (ambienceAwayClip != null) {
				ambienceAway = SoundManager.instance.PlaySound(ambienceAwayClip, true);
				ambienceAway.volume = 0;
				if (VolumeController.instance.GetCategoryVolume ("effect") > 0) {
					iTween.AudioTo (ambienceAway.gameObject, VolumeController.instance.GetCategoryVolume ("effect"), 1.0f, 1);
				}
			}

			// The camera is placed at position 1, held for a second, then auto-moved to 0; the
			// slots fill only after that pan ends.
			cameraController.SetCamPosition(1);
			yield return new WaitForSeconds(1);
			cameraController.SetAutoCamDestination(0);
			while(cameraController.autoCamRunning){
				yield return null;
			}

			//add items to statusbar
			for(int i=0; i<MAX_ITEMS_IN_INVENTORY; i++)
			{
				yield return new WaitForSeconds(.10f);
				// Fills slots 0 to 4 directly from the first five entries, 0.1 s apart, recording
				// each item's slot so a find can later refill the same holder.
				statusbar.SetItemHolderTexture(i, itemsToFind[i].texturePath );
				statusbar.StartItemAddedAnim(i);
				itemsToFind[i].statusbarItemHolderId = i;
			}

			// Pinch, searching and the exit popup become available only after the intro finishes.
			pinchController.SetEnabled(true);
			searchAllowed = true;
			introDone = true;
			Debug.Log("HiddenObjectGame intro done...");
		}

		#endregion


		#region Item interactions

		private void OnItemPressed(string _id)
		{
			if(searchAllowed)
			{
				// Only items in visible slots are matched; presses on items still waiting behind
				// them are ignored.
				for(int i=0; i<Mathf.Min(itemsToFind.Count, MAX_ITEMS_IN_INVENTORY); i++)
				{
					if(itemsToFind[i].id == _id){
						StartCoroutine(ValidateItemPress(itemsToFind[i]));
						break;
					}
				}
			}
		}

		private IEnumerator ValidateItemPress(HiddenItem _hi)
		{
			// The camera position is sampled again 0.1 s after the press; a change of 0.005 or
			// more means the touch was a pan, and the press is dropped.
			float _pressCamPos = cameraController.GetCamPosition();
			yield return new WaitForSeconds(.10f);
			float _camPosDelta = Mathf.Abs(_pressCamPos - cameraController.GetCamPosition());
			if(_camPosDelta<.005f){
				StartCoroutine(OnItemFound(_hi));
			}
		}

		private IEnumerator OnItemFound(HiddenItem _hi)
		{
			if(secretItem!=null && _hi.id == secretItem.id) {
				// Finding the secret saves its id both as a special item and as unlocked, and
				// flags it for EndGameSequence.
				Persistence.Instance ().AddValue (Persistence.Keys.SPECIAL_ITEMS_FOUND, _hi.id);
				Persistence.Instance ().AddValue (Persistence.Keys.UNLOCKED, _hi.id);
				EndGameSequence.levelSecretItemFound  = true;

				SoundManager.instance.PlaySound("fx_secret_item_found");
			} else {
				SoundManager.instance.PlaySound("fx_item_found");
			}

			_hi.ItemFound(itemFoundParticles);
			yield return new WaitForSeconds(.15f);
			// The slot index is read before the item is removed, so the freed holder can be
			// refilled or hidden.
			int _statusbarHolderId = _hi.statusbarItemHolderId;
			statusbar.ItemFound(_statusbarHolderId);
			yield return new WaitForSeconds(1.4f);

			//move in new items
			if(itemsToFind.Count>MAX_ITEMS_IN_INVENTORY){
				statusbar.SetItemHolderTexture(_statusbarHolderId, itemsToFind[MAX_ITEMS_IN_INVENTORY].texturePath);
				statusbar.StartItemAddedAnim(_statusbarHolderId);
				itemsToFind[MAX_ITEMS_IN_INVENTORY].statusbarItemHolderId = _statusbarHolderId;
			} else {
				statusbar.HideItemHolderTexture(_statusbarHolderId);
			}

			//update index
			for(int i=0; i<itemsToFind.Count; i++)
			{
				if(itemsToFind[i] == _hi){
					itemsToFind.RemoveAt(i);
					break;
				}
			}

			//check for game complete
			if(itemsToFind.Count==0){
				if(isHinting){
					StopHint();
				}
				OnGameCompleted();
			}
		}

		#endregion


		#region Golden brick interactions

		private void OnGoldenBrickPressed(string _id)
		{
			if(searchAllowed)
			{
				Debug.Log("Golden brick pressed:"+_id);
				// Only bricks still hidden can match; ids are the dummy names set in Start.
				for(int i=0; i<goldenBricksToFind.Count; i++)
				{
					if(goldenBricksToFind[i].id == _id){
						StartCoroutine(ValidateGoldenBrickPress(goldenBricksToFind[i]));
						break;
					}
				}
			}
		}

		private IEnumerator ValidateGoldenBrickPress(HiddenItem _hi)
		{
			float _pressCamPos = cameraController.GetCamPosition();
			yield return new WaitForSeconds(.1f);
			float _camPosDelta = Mathf.Abs(_pressCamPos - cameraController.GetCamPosition());
			// Golden bricks use a tighter still-camera threshold (0.001) than regular items.
			if(_camPosDelta<.001){
				_hi.ItemFound(itemFoundParticles);
				for(int i=0; i<goldenBricksToFind.Count; i++)
				{
					if(goldenBricksToFind[i].id == _hi.id){
						goldenBricksToFind.RemoveAt(i);
						break;
					}
				}
				// The brick is saved at once, so it stays found even if the player leaves before
				// finishing the level.
				Persistence.Instance ().AddValue (Persistence.Keys.GOLDEN_BRICKS, ((int)_levelName+1), _hi.id);
				gbPopup.NewBrickFound();

				SoundManager.instance.PlaySound("fx_item_found");

				if(goldenBricksToFind.Count == 0){
					OnAllGoldenBricksFound();
				}
			}
		}

		private void OnAllGoldenBricksFound()
		{
		}

		#endregion


		#region Complete level methods

		private void OnGameCompleted()
		{
			isComplete = true;
			// Touch is switched off and all item touchables are destroyed so nothing more can be
			// pressed during the ending.
			touchManager.IsActive = false;
			GameObject[] allGos = FindObjectsOfType<GameObject>();
			foreach(GameObject g in allGos)
			{
				HiddenItem hi = g.GetComponentInChildren<HiddenItem>();
				if(hi != null){
					hi.DestroyTouchable();
				}
			}
			StartCoroutine(ShowGameCompletedSequence());
		}

		private IEnumerator ShowGameCompletedSequence()
		{
			Persistence.Instance().IsNewUser = false;
			searchAllowed = false;
			pinchController.SetEnabled(false);
			// The camera returns to position 1 and is disabled once the auto move stops.
			cameraController.SetAutoCamDestination(1);
			while(cameraController.autoCamRunning){
				yield return null;
			}
			cameraController.SetEnabled(false);
			// Waits for the golden brick popup to return to IDLE before the statusbar animates
			// out and the puzzle loads.
			while(gbPopup.state != GoldenBrickPopup.State.IDLE){
				yield return null;
			}
			statusbar.AnimOut();

			yield return new WaitForSeconds(.70f);
			ShowPuzzleGame();
		}

		private void ShowPuzzleGame()
		{
			// Music drops to half the category volume over a second; the additive load keeps this
			// scene and its music alive under the puzzle.
			iTween.AudioTo (backgroundMusic.gameObject, VolumeController.instance.GetCategoryVolume ("music") * 0.5f, 1.0f, 1);
			PuzzleGame.LEVEL = _levelName;
			Application.LoadLevelAdditive("Puzzles");
		}

		#endregion


		#region Statusbar actions

		private void OnMapReleased()
		{
			// Ignored until the intro ends and while the popup is already open; touch and pinch
			// stay off until OnMapCancelled restores them.
			if(introDone && !showingExit){
				touchManager.IsActive = false;
				pinchController.SetEnabled(false);
				showingExit = true;
				exitPopup.Show();
			}
		}

		private void OnMapConfirmed(object _sender, EventArgs _e)
		{
			Main.Instance.GotoScene("Map");
		}

		private void OnMapCancelled(object _sender, EventArgs _e)
		{
			touchManager.IsActive = true;
			pinchController.SetEnabled(true);
			showingExit = false;
		}

		private void OnHintReleased()
		{
			if(!isHinting && searchAllowed){
				int nextItemIndex = -1;
				// Picks the first visible slot whose item is not flagged found, so items still
				// playing their found animation are skipped; nothing happens if every visible item
				// is found.
				for(int i=0; i<Mathf.Min(itemsToFind.Count, MAX_ITEMS_IN_INVENTORY); i++)
				{
					if(!itemsToFind[i].found){
						nextItemIndex = i;
						break;
					}
				}
				if(nextItemIndex >=0){
					StartCoroutine(ShowHint(nextItemIndex));
					SoundManager.instance.PlaySound("fx_hint_activated");
				}
			}
		}

		private IEnumerator ShowHint(int _itemIndex)
		{
			// While the camera flies to the item, searchAllowed is false, so taps are ignored and
			// Update cannot cancel the hint; setting it true at the end lets the next press end
			// the hint.
			isHinting = true;
			searchAllowed = false;
			pinchController.SetEnabled(false);
			HiddenItem _hintItem = itemsToFind[_itemIndex];
			
			//show elf
			elfPanel.ShowElf(_levelElfName);

			//cam-in to object
			yield return new WaitForSeconds(1);
			cameraController.SetAutoCamDestination(_hintItem.hintCamPos);
			while(cameraController.autoCamRunning){
				yield return null;
			}

			//hide elf
			elfPanel.HideCurrentElf();

			//show mouse trail on item
			Camera _arenaCamera = GameObject.Find("ArenaCamera").camera;
			Vector3 _screenPos = _arenaCamera.WorldToScreenPoint(_hintItem.gameObject.transform.position);
			Vector3 _trailPos = hintManager.trailCamera.ScreenToWorldPoint (_screenPos);
			MouseTrail.instance.DrawHint(_trailPos, 5f, 5f);
			searchAllowed = true;
		}

		private void StopHint()
		{
			// Guarded so repeat calls do nothing; it restores pinch but leaves searchAllowed as
			// ShowHint set it.
			if(isHinting){
				MouseTrail.instance.StopHint ();
				pinchController.SetEnabled(true);
				isHinting = false;
			}
		}

		private void Update()
		{
			// Any held primary button ends an active hint once its camera move has finished.
			if (isHinting && searchAllowed) {
				if (Input.GetMouseButton (0)) {
					StopHint();
				}
			}

			// ambience logic
			if (isComplete) {
				// Lerping by deltaTime eases the ambience multiplier toward 0.5 after completion
				// and toward 1 otherwise, instead of jumping.
				generalAmbienceVolume = Mathf.Lerp (generalAmbienceVolume, 0.5f, Time.deltaTime);
			} else {
				generalAmbienceVolume = Mathf.Lerp (generalAmbienceVolume, 1.0f, Time.deltaTime);
			}
			if (ambienceFront != null) {
				// With camera position p, level 4's front ambience is 1 - min(1, 2p), silent from
				// p = 0.5; other levels use 1 - 0.9p, which is 1 at p = 0 and 0.1 at p = 1.
				if (_levelName == Config.Levels.LEVEL_4) {
					ambienceFront.volume = (1.0f - Mathf.Min(1.0f, cameraController.GetCamPosition() * 2.0f)) * VolumeController.instance.GetCategoryVolume("effect") * generalAmbienceVolume;
				} else {
					ambienceFront.volume = (1.0f - cameraController.GetCamPosition() * 0.9f) * VolumeController.instance.GetCategoryVolume("effect") * generalAmbienceVolume;
				}
			}
			if (ambienceAway != null) {
				// Away ambience mirrors the front: 0.1 at p = 0, rising to 1 at p = 1, scaled by
				// the effect volume and the eased multiplier.
				ambienceAway.volume = (0.1f + cameraController.GetCamPosition() * 0.9f) * VolumeController.instance.GetCategoryVolume("effect") * generalAmbienceVolume;
			}
		}

		#endregion
	}
}
