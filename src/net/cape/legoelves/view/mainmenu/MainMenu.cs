/*
 * Wires up the main menu buttons and keeps its TouchManager off while a popup is up. Play goes to
 * the intro scene. A character button stores its character in CharacterSheets.SELECTED_ELF and
 * opens that scene. The webisodes button opens a yes/no popup, and either answer hides the popup
 * and turns touch back on. Start marks the character buttons that match saved unlocked keys, and
 * StartScene starts and fades in the menu music.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using net.mivonor;
using net.cape.legoelves.view.common;
using net.cape.legoelves.view.charactersheets;
using net.cape.legoelves.model;

namespace net.cape.legoelves.view.mainmenu{
	public class MainMenu : SceneBase {

		[SerializeField]
		private Touchable _playBtn;

		[SerializeField]
		private Touchable _webisodesBtn;

		[SerializeField]
		private List<CharacterSelectionButton> _characterButtons = new List<CharacterSelectionButton>();

		[SerializeField]
		private TouchManager _touchManager;

		[SerializeField]
		private YesNoPopup _confirmationPopup;

		void Start(){
			_playBtn.OnTouchDown += t => {
				SoundManager.instance.PlaySound("fx_button_short");
				Main.Instance.GotoScene("IntroCutScene");
			};

			_webisodesBtn.OnTouchDown += t => {
				SoundManager.instance.PlaySound("fx_button_short");
				_confirmationPopup.Show();
				// Touch stays off until the popup's yes or no handler turns it back on.
				_touchManager.IsActive = false;
			};

			_confirmationPopup.OnNo += (object sender, EventArgs e) => {
				_confirmationPopup.Hide();
				_touchManager.IsActive = true;
			};

			_confirmationPopup.OnYes += (object sender, EventArgs e) =>{
				Application.OpenURL("http://brand.example/go/185");
				_confirmationPopup.Hide();
				_touchManager.IsActive = true;
			};

			foreach(CharacterSelectionButton btn in _characterButtons) {
				btn.OnTouchDown += t => {
					// The character is read from the touched object rather than from the loop
					// variable.
					CharacterSheets.SELECTED_ELF = t.GetComponent<CharacterSelectionButton>().Character;
					Main.Instance.GotoScene("CharacterSheets");

					SoundManager.instance.PlaySound("fx_button_long");
				};
			}

			MarkButtonsForFactUnlocked();
		}

		/// <summary>
		/// Public function to start the current scene
		/// </summary>
		public override void StartScene(){
			base.StartScene();

			if (!SoundManager.instance.IsPlaying("music_menu_loop")) {
				AudioSource source = SoundManager.instance.PlaySound("music_menu_loop", true);
				// The music starts silent and stays that way when the music volume is zero.
				// Otherwise it fades up to that volume over one second.
				source.volume = 0;

				if(VolumeController.instance.GetCategoryVolume("music") > 0) {
					iTween.AudioTo(source.gameObject, VolumeController.instance.GetCategoryVolume("music"), 1, 1);
				}
			}
		}

		/// <summary>
        /// Public function to stop the current scene
        /// </summary>
		public override void TearDownScene(){
			base.TearDownScene();
		}

		/// <summary>
		/// Functionality for the SceneBase that should be called, when current popover is displayed
		/// </summary>
		/// <param name="isDisplayed">If set to <c>true</c> then a popover is now displayed.</param>
		public override void PopOverDisplayed(bool isDisplayed)	{
			base.PopOverDisplayed(isDisplayed);

			if(isDisplayed) {
				_touchManager.IsActive = false;
			}
			else {
				// Closing another popover must not turn touch back on while the confirmation popup
				// is still blocking the menu.
				if(!_confirmationPopup.IsShowing) {
					_touchManager.IsActive = true;
				}
			}
		}	
		
		private void MarkButtonsForFactUnlocked() {
			string[] keys = Persistence.Instance().GetValues(Persistence.Keys.UNLOCKED);
			ObjectToSecretMap secretMap = new ObjectToSecretMap();

			foreach(string key in keys) {
				// Keys with no secret, or whose character has no button, are skipped. Characters
				// are matched by name, ignoring case.
				ObjectSecret secret = secretMap.UnlocksSecret(key);

				if(secret != null) {
					CharacterSelectionButton button = _characterButtons
						.Where(btn => btn.Character.ToString().ToLower() == secret.CharacterName.ToLower())
						.FirstOrDefault();

					if(button != null) {
						button.ShowFactUnlocked();
					}
				}
			}
		}

		private void DebugShowAllUnlocked() {
			_characterButtons.ForEach(b => {
				b.ShowFactUnlocked();
			});
		}
	}
}
