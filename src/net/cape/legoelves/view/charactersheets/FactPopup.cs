/*
 * Fades the fact text in and out; Awake sets alpha to 0, so it starts invisible.
 */
using UnityEngine;
using utils.extensionmethods;

namespace net.cape.legoelves.view.charactersheets
{
	public class FactPopup : MonoBehaviour {
		[SerializeField] UILabel _titlefield;
		[SerializeField] UILabel _textfield;
		UIWidget _widget;
		
		void Awake() {
			_widget = GetComponent<UIWidget>();
			_widget.alpha = 0f;
		}
		
		public void UpdateText(int index) {
			// Keys follow the elf and the index, so Aira and 2 give "aira_fact_2_header" and
			// "aira_fact_2".
			_titlefield.UpdateTextAndKey(CharacterSheets.SELECTED_ELF.ToString().ToLower() + "_fact_" + index + "_header");
			_textfield.UpdateTextAndKey(CharacterSheets.SELECTED_ELF.ToString().ToLower() + "_fact_" + index);
		}
		
		public void Show() {
			// Starting from the current alpha lets a fade reverse midway without a jump.
			TweenAlpha ta = TweenAlpha.Begin(this.gameObject, 0.3f, 1f);
			ta.from = _widget.alpha;
		}
		
		public void Hide() {
			TweenAlpha ta = TweenAlpha.Begin(this.gameObject, 0.3f, 0f);
			ta.from = _widget.alpha;
		}
	}

}
