/*
 * Holds one elf's sheet. Awake hides it, and Unity runs Start only once the object is active
 * again, which CharacterSheets does only for the selected elf. Start then opens the fact items
 * whose ids were found, animates and clears those in the unlocked list, and wires touches. A touch
 * on an open fact selects it and raises OnFactSelected for the scene, which also reads the trail
 * settings here.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using net.cape.legoelves.model;

namespace net.cape.legoelves.view.charactersheets
{
	public class Character : MonoBehaviour {

		public delegate void CharacterEventHandler(Character character);
		public event CharacterEventHandler OnFactSelected;

		[SerializeField] Color _nameColor;
		public Color NameColor {
			get { return _nameColor; }
		}

		[SerializeField] List<FactItem> _factItems = new List<FactItem>();

		public int FactIndex { get; set; }
		public FactItem SelectedFactItem { get; set; }

		[SerializeField] UISprite _symbol;
		[SerializeField] GameObject[] _magicPath;
		public List<Vector3> MagicPath {
			// Reads the current world positions on each call and returns a new list, so moving the
			// path objects changes the next trail.
			get { return _magicPath.Select(g => g.transform.position).ToList(); }
		}

		[SerializeField] GameObject _magicEffect;
		public GameObject MagicEffect {
			get { return _magicEffect; }
		}

		[SerializeField] MouseTrail.Trails _trailType;
		public MouseTrail.Trails TrailType {
			get { return _trailType; }
		}

		[SerializeField] float _magicTrailSpeed;
		public float MagicSpeed {
			get { return _magicTrailSpeed; }
		}


		void Awake() {
			Hide();
		}

		public void Show () {
			this.gameObject.SetActive(true);
			_symbol.gameObject.SetActive(true);
		}
		
		public void Hide() {
			this.gameObject.SetActive(false);
			_symbol.gameObject.SetActive(false);
		}

		/// <summary>
		/// Order matters: ShowAsNewlyUnlocked sets its own color after ShowUnlockedFacts has set
		/// the found or locked color.
		/// </summary>
		void Start() {
			ShowUnlockedFacts();
			RemoveItemsFromUnlockedList();
			SetEventHandlers();
		}

		private void SetEventHandlers() {
			// Indices start at 1 in list order, so the third item gets 3, which FactPopup uses in
			// its text keys.
			int index = 1;
			_factItems.ForEach(item => {
				item.Index = index++;
				item.OnTouchDown += t => {
					FactItem factItem = t.GetComponent<FactItem>();

					// Touching the selected fact again keeps it selected and raises the event
					// again; the scene treats that as a close.
					if (!factItem.IsOpen) { return; }

					if (_prevFact != null) {
						_prevFact.IsSelected = false;
					}
					
					FactIndex = factItem.Index;
					factItem.IsSelected = true;
					SelectedFactItem = factItem;
					_prevFact = factItem;
					
					if (OnFactSelected != null) {
						OnFactSelected(this);
					}
				};
			});
		}

		private void ShowAllFactsForDebugging() {
			_factItems.ForEach(item => {
				item.gameObject.SetActive(true);
			});
		}

		FactItem _prevFact;

		private void ShowUnlockedFacts() {
			string[] foundFacts = Persistence.Instance().GetValues(Persistence.Keys.SPECIAL_ITEMS_FOUND);
			
			foreach (var item in _factItems) {
				if (foundFacts.Contains(item.ItemId)) {
					item.GetComponent<UISprite>().color = Color.white;
					item.IsOpen = true;
				} else {
					item.GetComponent<UISprite>().color = new Color(0.18039216f, 0.0627451f, 0.18431373f);
					item.IsOpen = false;
				}
			}
		}

		private void RemoveItemsFromUnlockedList() {
			string[] newFacts = Persistence.Instance().GetValues(Persistence.Keys.UNLOCKED);
			
			foreach (var item in _factItems) {
				if (newFacts.Contains(item.ItemId)) {
					item.ShowAsNewlyUnlocked();
					// Each id is deleted once its animation starts, so the unlock animation plays
					// only on the first visit.
					Persistence.Instance().DeleteValue(Persistence.Keys.UNLOCKED, item.ItemId);
				}
			}
		}
	}
}
