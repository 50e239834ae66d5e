/*
 * Shows one hint character at a time by sliding a shared holder between a stored home position and
 * local zero. ShowElf turns on the matching child and tweens in, while HideCurrentElf tweens home
 * and then turns the child off unless ShowElf ran in the meantime. Both methods replace one shared
 * tween and set the isShowing flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace net.cape.legoelves.view.hiddenobject {
	public class HintElfPanel : MonoBehaviour {

		//
        // Fields
        //
		[SerializeField]
		private List<GameObject> _characters = new List<GameObject>();

		[SerializeField]
		private GameObject _charsHolder = null;

		private GameObject _currentCharacter;
		private Vector3 _homePos;

		private TweenPosition tp;
		

		private bool isShowing;


		//
        // Methods
        //
		private void Awake() {
			_homePos = _charsHolder.transform.localPosition;

			for(int i=0; i<_characters.Count; i++) {
				_characters[i].SetActive(false);
			}

			isShowing = false;
		}

		public void ShowElf(GameCharacters.NAME elfName){
			isShowing = true;

			// The character shown before goes, so only the new one is on.
			if (_currentCharacter != null) {
				_currentCharacter.SetActive(false);
			}

			// A child is matched when its name equals the enum value's name, ignoring case.
			_currentCharacter = _characters.Where(c => c.name.ToLower() == elfName.ToString().ToLower()).FirstOrDefault();
			_currentCharacter.SetActive(true);

			if (tp != null) {
				// The old tween is removed at once so it cannot keep moving the holder against the
				// new one.
				DestroyImmediate (tp);
			}

			_charsHolder.transform.localPosition = _homePos;
			tp = TweenPosition.Begin(_charsHolder, 0.3f, Vector3.zero);
			tp.method = UITweener.Method.EaseOut;
		}

		public void HideCurrentElf(){
			StartCoroutine(DoHideCurrentElf());
		}

		private IEnumerator DoHideCurrentElf(){
			isShowing = false;

			if (tp != null) {
				DestroyImmediate (tp);
			}

			_charsHolder.transform.localPosition = Vector3.zero;
			tp = TweenPosition.Begin(_charsHolder, 0.3f, _homePos);
			tp.method = UITweener.Method.EaseIn;

			yield return new WaitForSeconds(0.3f);

			// The wait matches the tween's 0.3 seconds. If ShowElf runs during that time it sets
			// isShowing, so the character stays on.
			if(!isShowing) {
				_currentCharacter.SetActive(false);
			}
		}
 	}
 }
