/*
 * A fading yes/no dialog: the buttons store the answer and start the fade-out, and the matching
 * event fires only after the fade ends.
 */
using UnityEngine;
using System;

namespace net.cape.legoelves.view.common {
	public class YesNoPopup : MonoBehaviour {
		public event EventHandler<EventArgs> OnYes;
		public event EventHandler<EventArgs> OnNo;

		public bool IsShowing { get; set; }
		/// <summary>
		/// -1 means no answer, so a Hide before any button press raises no event; 0 is no and 1 is
		/// yes.
		/// </summary>
		private int answer;

		public void Awake() {
			gameObject.SetActive(false);
			answer = -1;
		}

		public void Show() {
			this.gameObject.SetActive(true);

			TweenAlpha ta = TweenAlpha.Begin(this.gameObject, 0.7f, 1f);
			ta.from = 0f;
		
			EventDelegate.Set(ta.onFinished, OnShowDone);

			IsShowing = true;
		}
		
		public void Hide() {
			TweenAlpha ta = TweenAlpha.Begin(this.gameObject, 0.7f, 0f);
			ta.from = 1f;
		
			EventDelegate.Set(ta.onFinished, OnHideDone);

			IsShowing = false;
		}

		private void OnShowDone() {

		}

		private void OnHideDone() {
			this.gameObject.SetActive(false);

			// Events are raised with null EventArgs.
			if (answer == 0 && OnNo != null) {
				OnNo(this, null);
			} else if (answer == 1 && OnYes != null) {
				OnYes(this, null);
			}
		}

		public void OnYesPressed() {
			answer = 1;
			Hide();
		}

		public void OnNoPressed() {
			answer = 0;
			Hide();
		}
	}
}
