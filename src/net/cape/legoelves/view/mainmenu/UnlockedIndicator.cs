/*
 * Shows or hides a label and a particle effect together. Showing also starts the label pulsing.
 */
using UnityEngine;

namespace net.cape.legoelves.view.mainmenu {
	public class UnlockedIndicator : MonoBehaviour {

		//
        // Fields
        //
		[SerializeField]
		private UILabel _label;

		[SerializeField]
		private ParticleSystem _unlockedEffect;

		//
        // Methods
        //
		public void Show() {
			_label.gameObject.SetActive(true);
			_unlockedEffect.gameObject.SetActive(true);
			AnimateLabel();
		}

		public void Hide() {
			_label.gameObject.SetActive(false);
			_unlockedEffect.gameObject.SetActive(false);
		}

		private void AnimateLabel() {
			// Ping-pong style scales the label to 1.1 over 1.7 seconds and back, over and over.
			TweenScale ts = TweenScale.Begin(_label.gameObject, 1.7f, new Vector3(1.1f, 1.1f, 0f));
			ts.method = UITweener.Method.EaseIn;
			ts.style = UITweener.Style.PingPong;
		}
	}
}
