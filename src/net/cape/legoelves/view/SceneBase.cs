using UnityEngine;

namespace net.cape.legoelves.view
{
	/// <summary>
	/// Base for screens driven by Main. StartScene runs after the fade-out, TearDownScene before
	/// the next load, and PopOverDisplayed around the options popup.
	/// </summary>
	public class SceneBase : MonoBehaviour {
		protected void Awake() {
			// This allows us to test each scene standalone in the editor without being dependent 
			// on starting the project with the splash scene each time
			if (Main.Instance == null) {
				Application.LoadLevelAdditive("Loader");
			}

		}

		public virtual void StartScene() {

		}

		public virtual void TearDownScene() {

		}

		public virtual void PopOverDisplayed(bool isDisplayed) {

		}
	}
}
