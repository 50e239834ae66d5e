/*
 * Chooses the first scene from the stored new-user flag, then on Android stays on this screen
 * until the main expansion file path resolves, asking for a download while it is missing. Scene
 * loading waits one second, then reads Config.STARTUP_SCENE.
 */
using UnityEngine;
using System.Collections;

public class DownloadObbExample : MonoBehaviour
{
	private bool isNavigating;
	
	void Awake()
	{
		Debug.Log("-----------> I AM OBB LOADER");
	}
	
    void Start()
    {
		if (net.cape.legoelves.model.Persistence.Instance().IsNewUser)
		{
			Config.STARTUP_SCENE = "IntroCutScene";
		}
		else 
		{
			Config.STARTUP_SCENE = "MainMenu";
		}
	}

    IEnumerator GotoNextScene()
    {
        yield return new WaitForSeconds(1);
		Debug.Log("  >> ObbLoader, navigating to: " + Config.STARTUP_SCENE);

        Application.LoadLevel(Config.STARTUP_SCENE);
    }

    void OnGUI()
    {
		if (!GooglePlayDownloader.RunningOnAndroid())
		{
			StartCoroutine(GotoNextScene());
			return;
		}
		
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		if (mainPath == null)
		{
			GooglePlayDownloader.FetchOBB();
		}
		else 
		{
			// OnGUI runs many times per frame, so this flag lets only the first call with a
			// resolved path start the coroutine.
			if (!isNavigating)
			{
				StartCoroutine(GotoNextScene());
				isNavigating = true;
			}
		}	
	}
}
