/*
 * Spawns a motion minigame from a prefab under this object, gives it the trail camera, asks for
 * 0.8 laps and starts its help sequence; isComplete is false until such a minigame exists and has
 * finished animating out.
 */
using UnityEngine;

namespace net.cape.legoelves.view.hiddenobject
{
	public class HiddenObjectHint : MonoBehaviour
	{
		[SerializeField] private GameObject hintPrefab;
		[SerializeField] private MouseTrail mouseTrail;
		public Camera trailCamera;

		private MotionMinigame hintMiniGame;
		
		public bool isComplete
		{
			get { return (hintMiniGame != null && hintMiniGame.AnimOutComplete); }
		}
		
		public void ShowHintMinigame()
		{
			GameObject go = (GameObject)Instantiate(hintPrefab);
			hintMiniGame = go.GetComponent<MotionMinigame>();
			hintMiniGame.trailCamera = trailCamera;
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			hintMiniGame.DesiredLaps = .8f;
			hintMiniGame.StartHelpSequence();

		}
	}
}
