/*
 * Drives the level's UI bar. Its map and hint buttons raise OnMapReleased and OnHintReleased, and
 * a list of item holders shows the items to find. Callers fill a holder with SetItemHolderTexture
 * and StartItemAddedAnim, and mark it found with ItemFound. All holders start hidden in Start, and
 * CleanUp clears every child texture on teardown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using net.mivonor;
using net.cape.legoelves.model;

namespace net.cape.legoelves.view.hiddenobject
{
	public class HiddenStatusbar : MonoBehaviour
	{
		#region Event Handler callback 

		public delegate void HiddenStatusbarEventHandler();
		public event HiddenStatusbarEventHandler OnMapReleased;
		public event HiddenStatusbarEventHandler OnHintReleased;

		[SerializeField] private UIEventTrigger ETMap;
		[SerializeField] private UIEventTrigger ETHint;
		[SerializeField] private List<UITexture> itemHolders;
		[SerializeField] private ParticleSystem itemFoundParticles;

		#endregion


		private void Start()
		{
			// Button clicks are forwarded through the private handlers, which raise the events
			// only when a listener is attached.
			EventDelegate.Add(ETMap.onClick, OnMapButtonReleased);
			EventDelegate.Add(ETHint.onClick, OnHintButtonReleased);

			//hide all item holders
			for(int i=0; i<itemHolders.Count; i++)
			{
				HideItemHolderTexture(i);
			}
		}

		private void Update()
		{

		}

		public void AnimOut()
		{
			// Slides the bar 200 units right over half a second, starting from where it is now.
			TweenPosition tp = UITweener.Begin<TweenPosition>(gameObject, .5f);
			tp.from = gameObject.transform.localPosition;
			tp.to = gameObject.transform.localPosition + new Vector3(200f, 0f, 0f);
		}

		public void SetItemHolderTexture(int _id, string _resourcePath)
		{
			//show holder
			GameObject goItemHolderItem = GetItemGameObject(_id);
			// Scale is reset to 1 because the found animation leaves the holder's item scaled up
			// and inactive.
			goItemHolderItem.transform.localScale = Vector3.one;

			//set texture height and width to item accordingly
			UITexture uiText = itemHolders[_id].transform.FindChild("Item").GetComponent<UITexture>();
			Texture tx = (Texture)Resources.Load(_resourcePath);
			uiText.mainTexture = tx;
			// The UI texture is sized to the loaded texture's pixel size, so each item keeps its
			// own proportions.
			uiText.width = tx.width;
			uiText.height = tx.height;

			goItemHolderItem.SetActive(true);
		}

		public void HideItemHolderTexture(int _id)
		{
			UITexture uiText = itemHolders[_id].transform.FindChild("Item").GetComponent<UITexture>();
			uiText.mainTexture = null;
			uiText.gameObject.SetActive(false);
		}

		public void ItemFound(int _id)
		{
			StartCoroutine(DoItemFoundAnim(_id));
		}

		public IEnumerator DoItemFoundAnim(int _id)
		{
			GameObject _goItem = GetItemGameObject(_id);
			// The item swells to 1.5 times its scale; two particle bursts 0.15 s apart with random
			// seeds look different, the item is hidden, and both bursts are destroyed after one
			// particle duration.
			TweenScale ts = TweenScale.Begin(_goItem, .1f, _goItem.transform.localScale * 1.5f);
			ts.method = UITweener.Method.EaseOut;

			yield return new WaitForSeconds(.05f);

			ParticleSystem _ps = (ParticleSystem)Instantiate(itemFoundParticles);
			_ps.transform.parent = itemHolders[_id].transform;
			_ps.transform.localPosition = Vector3.zero;
			_ps.transform.localScale = Vector3.one;
			_ps.randomSeed = (uint)UnityEngine.Random.Range(0, 10000);

			yield return new WaitForSeconds(.15f);

			ParticleSystem _ps2 = (ParticleSystem)Instantiate(itemFoundParticles);
			_ps2.transform.parent = itemHolders[_id].transform;
			_ps2.transform.localPosition = Vector3.zero;
			_ps2.transform.localScale = Vector3.one;
			_ps2.randomSeed = (uint)UnityEngine.Random.Range(0, 10000);

			_goItem.SetActive(false);

			yield return new WaitForSeconds(itemFoundParticles.duration);

			DestroyImmediate(_ps.gameObject);
			DestroyImmediate(_ps2.gameObject);
		}

		public void StartItemAddedAnim(int _id)
		{
			StartCoroutine(DoItemAddedAnim(_id));
		}

		public IEnumerator DoItemAddedAnim(int _id)
		{
			GameObject _goItem = GetItemGameObject(_id);

			// The item pops from half size to 1.1 and settles at 1; Range(1, 4) picks pop sound 1,
			// 2 or 3.
			_goItem.transform.localScale = Vector3.one * .5f;
			TweenScale ts = TweenScale.Begin(_goItem, .2f, Vector3.one * 1.1f);
			ts.method = UITweener.Method.EaseOut;
			yield return new WaitForSeconds(.06f);

			int _rnd = UnityEngine.Random.Range(1, 4);
			SoundManager.instance.PlaySound("fx_item_pop_in_"+_rnd);

			yield return new WaitForSeconds(.14f);
			
			TweenScale ts2 = TweenScale.Begin(_goItem, .1f, Vector3.one);
			ts2.method = UITweener.Method.EaseInOut;
		}

		private GameObject GetItemGameObject(int _holderId)
		{
			return itemHolders[_holderId].transform.FindChild("Item").gameObject;
		}

		private void OnMapButtonReleased()
		{
			if(OnMapReleased != null){
				OnMapReleased();
			}
		}

		private void OnHintButtonReleased()
		{
			if(OnHintReleased != null){
				OnHintReleased();
			}
		}

		public void CleanUp()
		{
			// Every child UITexture loses its texture reference, not only the item holders.
			List<UITexture> uiTextures = gameObject.GetComponentsInChildren<UITexture> ().ToList ();
			uiTextures.ForEach (delegate(UITexture img) {
				img.mainTexture = null;
			});
		}
	}
}
