/*
 * Once started, this scene plays the intro movie full screen and then goes to the Map scene.
 */
using System.Collections;
using UnityEngine;

namespace net.cape.legoelves.view.introcutscene{

	public class IntroCutScene : SceneBase {

        [SerializeField]
		GameObject _movie;

		void Start(){
			Debug.Log("I am IntroCutScene, in my own start");
		}

        /// <summary>
        /// Functionality that needs to be started when the scene is shown goes here
        /// </summary>
        public override void StartScene()
        {
			Debug.Log("I am IntroCutScene");
			StartCoroutine( PlayVideo() );
		}

		IEnumerator PlayVideo(){

			Debug.Log("I really should play a video");
			// The movie is scaled to fit on a black background and is cancelled by input. When the
			// coroutine resumes after this call, it changes scene.
			yield return Handheld.PlayFullScreenMovie("Cutscenes/GameIntro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);

			Main.Instance.GotoScene("Map");
		}

		private void PlaybackVideo(){
			Main.Instance.GotoScene("Map");
		}
    }
}
