/*
 * Plays a one-off appear animation as soon as the object wakes. The object pops in, holds, and
 * then shrinks, while two glow textures fade in and out and turn at different rates.
 */
using System.Collections;
using UnityEngine;

namespace net.cape.legoelves.view.options {

	public class AppearEffect : MonoBehaviour {

		[SerializeField]
		private UITexture glowFront;

		[SerializeField]
		private UITexture glowBack;

		public void Awake() {
			StartCoroutine( DoAnimIn() );
		}

		private IEnumerator DoAnimIn() {
			float sInTime =  0.5f;
			float sOnTime =  0.4f;
			float sOutTime = 0.4f;

			float rotation = 45f;

			// Both rotations span the whole 1.3 seconds (0.5 + 0.4 + 0.4). The back glow turns
			// half as far, to 22.5 degrees.
			TweenRotation fRot = TweenRotation.Begin(glowFront.gameObject, sInTime + sOutTime + sOnTime, Quaternion.Euler(0f, 0f, rotation));
			fRot.method = UITweener.Method.EaseIn;

			TweenRotation bRot = TweenRotation.Begin(glowBack.gameObject, sInTime + sOutTime + sOnTime, Quaternion.Euler(0f, 0f, rotation / 2));
			bRot.method = UITweener.Method.EaseIn;

			TweenScale sIn = UITweener.Begin<TweenScale>(this.gameObject, sInTime);
			sIn.from = Vector3.zero;
			sIn.to = Vector3.one * 2;
			sIn.method = UITweener.Method.EaseOut;

			TweenAlpha fIn = UITweener.Begin<TweenAlpha>(glowFront.gameObject, sInTime);
			fIn.from = 0;
			fIn.to = 1;

			TweenAlpha bIn = UITweener.Begin<TweenAlpha>(glowBack.gameObject, sInTime);
			bIn.from = 0;
			bIn.to = 1;

			// This waits out the 0.5-second pop-in plus the 0.4-second hold, so the exit starts at
			// 0.9 seconds.
			yield return new WaitForSeconds(sInTime + sOnTime);

			TweenScale sOut = UITweener.Begin<TweenScale>(this.gameObject, sOutTime);
			sOut.from = Vector3.one * 2;
			sOut.to = Vector3.one / 2;
			sOut.method = UITweener.Method.EaseIn;

			TweenAlpha fOut = UITweener.Begin<TweenAlpha>(glowFront.gameObject, sOutTime / 2);
			// Half the exit time as delay plus half as duration makes the glows fade during the
			// last 0.2 seconds. The fade ends at 1.3 seconds, together with the shrink and the
			// rotation.
			fOut.delay = sOutTime / 2;
			fOut.from = 1;
			fOut.to = 0;
			fOut.method = UITweener.Method.EaseIn;

			TweenAlpha bOut = UITweener.Begin<TweenAlpha>(glowBack.gameObject, sOutTime / 2);
			bOut.delay = sOutTime / 2;
			bOut.from = 1;
			bOut.to = 0;
			bOut.method = UITweener.Method.EaseIn;
		}
	}
}
