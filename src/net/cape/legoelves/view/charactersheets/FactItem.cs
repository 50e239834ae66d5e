/*
 * A touchable fact icon with its id, 1-based index and open and selected flags, plus an unlock
 * animation.
 */
using System;
using UnityEngine;
using System.Collections;

namespace net.cape.legoelves.view.charactersheets
{

	public class FactItem : Touchable {
		[SerializeField]
		private string _itemId = string.Empty;
		public string ItemId { get { return _itemId; } }

		UISprite _sprite;

		public int Index { get; set; }
		public bool IsSelected { get; set; }
		public bool IsOpen { get; set; }

		public void Awake() {
			_sprite = GetComponent<UISprite>();
		}

		public void ShowAsNewlyUnlocked() {
			_sprite.color = Color.black;
			StartCoroutine(DoShowAsNewlyUnlocked());
		}

		/// <summary>
		/// Holds black for 2 seconds, then tweens to white while scaling from 1 to 1.5 over 0.3
		/// seconds, and back to 1 over the next 0.3.
		/// </summary>
		private IEnumerator DoShowAsNewlyUnlocked() {
			yield return new WaitForSeconds(2f);
			
			TweenColor.Begin(gameObject, 0.3f, Color.white);
			TweenScale tsIn = TweenScale.Begin(this.gameObject, 0.3f, new Vector3(1.5f, 1.5f, 0f)); tsIn.from = new Vector3(1f, 1f, 1f);
			
			yield return new WaitForSeconds(0.3f);
			
			TweenScale.Begin(this.gameObject, 0.3f, new Vector3(1f, 1f, 1f));
		}
	}

}
