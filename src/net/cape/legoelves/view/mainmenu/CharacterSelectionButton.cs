/*
 * A touchable main-menu button tied to one character. Its unlocked indicator starts hidden in
 * Awake, and ShowFactUnlocked turns it on and animates it.
 */
using UnityEngine;

namespace net.cape.legoelves.view.mainmenu {
	public class CharacterSelectionButton : Touchable {
		
		[SerializeField]
		private GameCharacters.NAME _characterName;

		[SerializeField]
		private UnlockedIndicator _unlockedEffect = null;

		public GameCharacters.NAME Character {
			get { 
				return _characterName;
			}
		}

		private void Awake() {
			_unlockedEffect.gameObject.SetActive(false);
		}

		public void ShowFactUnlocked() {
			_unlockedEffect.gameObject.SetActive(true);
			_unlockedEffect.Show();
		}
	}
}
