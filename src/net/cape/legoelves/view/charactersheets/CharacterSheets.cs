/*
 * Shows the sheet of the elf named by SELECTED_ELF and toggles a FactPopup for the selected fact.
 * It also repeats that elf's magic trail every two seconds, alternating direction, until
 * TearDownScene. The Character is found by its GameObject name, ignoring case.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using net.cape.legoelves;
using net.cape.legoelves.model;
using net.mivonor;
using utils.extensionmethods;

namespace net.cape.legoelves.view.charactersheets
{
	public class CharacterSheets : SceneBase {
		[SerializeField]
		private List<Character> _characters = new List<Character>();

		[SerializeField]
		private UILabel _headline;

		[SerializeField]
		private UILabel _description;

		[SerializeField]
		private FactPopup _factPopup;

		[SerializeField]
		private MouseTrail _trailController;

		[SerializeField]
		private Camera _trailCamera;

		[SerializeField]
		private UICamera _uiCamera;

		bool reverseMagicTrail = false;

		[SerializeField]
		private ParticleSystem _ambientParticles;

		[SerializeField]
		private Touchable _continueButton;

		[SerializeField]
		private TouchManager _touchHandler;

		Character _currentCharacter;

		/// <summary>
		/// Static, so the choice survives scene loads; FactPopup also reads it to build its keys.
		/// </summary>
		public static GameCharacters.NAME SELECTED_ELF = GameCharacters.NAME.Aira;

		/// <summary>
		/// -1 means no popup is shown; fact indices start at 1, so -1 never matches a fact.
		/// </summary>
		private int _currentFactIndex = -1;

		void Start() {
			UpdateLabels();

			// Needs a child named after the enum value in any case, so Aira matches "aira"; if
			// none matches, the next line throws.
			_currentCharacter = _characters.Where(c => c.name.ToLower() == SELECTED_ELF.ToString().ToLower()).FirstOrDefault();

			_headline.effectColor = _currentCharacter.NameColor;
			_ambientParticles.startColor = _currentCharacter.NameColor;
			_ambientParticles.Play();

			foreach (var item in _characters) {
				if (item == _currentCharacter) {
					item.Show();
				}
			}

			_currentCharacter.OnFactSelected += (character) => {
				SoundManager.instance.PlaySound("fx_button_long");
				SoundManager.instance.PlaySound("fx_window_close");
				
				// Touching fact 2 shows it and stores 2, touching 2 again hides it and stores -1,
				// and touching 3 while 2 is shown only swaps the text.
				if (_currentFactIndex == character.FactIndex) {
					_factPopup.Hide();
					_currentFactIndex = -1;
				} else {
					_factPopup.UpdateText(character.FactIndex);
					_factPopup.Show();
					_currentFactIndex = character.FactIndex;
				}
			};

			_continueButton.OnTouchDown += (t) => {
				var history = Main.Instance.NavigationHistory;
				// Main appends each loaded scene, so the entry before the last is the previous
				// scene; the list needs at least two entries.
				string prev = history[history.Count - 2];
				
				if (prev == "MainMenu") {
					Main.Instance.GotoScene("MainMenu");
				} else {
					Main.Instance.GotoScene("Map");
				}
			};

			Invoke("StartMagicTrail", 2f);
		}

		public override void PopOverDisplayed(bool isDisplayed) {
			_touchHandler.IsActive = !isDisplayed;
		}

		private void StartMagicTrail() {
			_trailController.ChangeTrail(_currentCharacter.TrailType);

			// Maps each point from the UI camera to screen space and then into the trail camera's
			// world, so the trail lines up with the sprites.
			Vector3[] path = _currentCharacter.MagicPath.Select(p => _trailCamera.ScreenToWorldPoint(_uiCamera.camera.WorldToScreenPoint(p))).ToArray();
			if (reverseMagicTrail) {
				path = path.Reverse().ToArray();
			}


			var characterController = _trailController.DrawPath(path, _currentCharacter.MagicSpeed, true);
			characterController.OnPathComplete += HandleOnPathComplete;
		}

		/// <summary>
		/// Spawns the effect at the trail's end and removes it after 2 seconds, then flips
		/// direction and schedules the next run, so the trails loop.
		/// </summary>
		private void HandleOnPathComplete(CharacterTrailController characterTrailController) {
			GameObject go = Instantiate(_currentCharacter.MagicEffect, characterTrailController.transform.position, Quaternion.identity) as GameObject;
			go.AddComponent<DestroyAfterTime>().TimeBeforeDestroy = 2f;

			reverseMagicTrail = !reverseMagicTrail;
			Invoke("StartMagicTrail", 2f);
		}

		/// <summary>
		/// Make sure to stop all co-routines in this scene
		/// </summary>
		public override void TearDownScene() {
			base.TearDownScene();
			CancelInvoke("StartMagicTrail");
		}

		private void UpdateLabels() {
			_headline.UpdateTextAndKey(SELECTED_ELF.ToString().ToLower());
			_description.UpdateTextAndKey(SELECTED_ELF.ToString().ToLower() + "_description");
		}
	}
}
