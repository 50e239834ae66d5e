using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using net.cape.legoelves.model;
using net.cape.legoelves.view.establishingshot;

namespace net.cape.legoelves.view.map {
	/// <summary>
	/// Level select. A level's button leads to its EstablishingShot once the level before it is
	/// completed; the first level is always open.
	/// </summary>
	public class Map : SceneBase {

		/// <summary>
		/// One button per level, in Config.Levels order.
		/// </summary>
		[SerializeField]
		private List<Touchable> _levelButtons = new List<Touchable>();

		[SerializeField]
		private TouchManager _touchManager;

		void Start() {
			// EndGameSequence stores completed levels by their Config.Levels name.
			string[] completed = Persistence.Instance().GetValues(Persistence.Keys.COMPLETED_LEVEL);

			for (int i = 0; i < _levelButtons.Count; i++) {
				Config.Levels level = (Config.Levels)i;
				bool open = Config.ENABLE_ALL_LEVELS || i == 0 || completed.Contains(((Config.Levels)(i - 1)).ToString());
				if (!open) continue;

				_levelButtons[i].OnTouchDown += t => {
					// Set before the scene change, as EstablishingShot reads it in Start.
					EstablishingShot.LEVEL = level;
					Main.Instance.GotoScene("EstablishingShot");
				};
			}
		}

		public override void PopOverDisplayed(bool isDisplayed) {
			// Touch input is off while the options popup covers the map.
			_touchManager.IsActive = !isDisplayed;
		}
	}
}
