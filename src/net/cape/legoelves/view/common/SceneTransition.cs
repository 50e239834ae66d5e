using UnityEngine;

namespace net.cape.legoelves.view.common
{
	/// <summary>
	/// The scene transition screen that fades in and out whenever a new scene is loaded
	/// </summary>
	public class SceneTransition : MonoBehaviour
	{
		/// <summary>
		/// The cover fades over 0.7 s, matching the two waits in Main.SceneShift. Change them
		/// together.
		/// </summary>
		[SerializeField] UITexture _cover;

		public void Start () {
			_cover.gameObject.SetActive(false);
		}

		public void Show() {
			_cover.gameObject.SetActive(true);

			TweenAlpha ta = TweenAlpha.Begin(_cover.gameObject, 0.7f, 1f);
			ta.from = 0f;

			EventDelegate.Set(ta.onFinished, OnShowDone);
		}

		public void Hide() {
			TweenAlpha ta = TweenAlpha.Begin(_cover.gameObject, 0.7f, 0f);
			ta.from = 1f;

			EventDelegate.Set(ta.onFinished, OnHideDone);
		}

		private void OnShowDone() {

		}

		private void OnHideDone() {
			// Deactivated only once the fade-out has finished.
			_cover.gameObject.SetActive(false);
		}
	}
}
