/*
 * Debug immediate-mode GUI that shows one button per registered SoundManager clip id, labelled
 * with whether it is playing, and plays that clip on click, plus a button that switches scenes.
 */
using UnityEngine;
using net.mivonor;

public class SoundTest : MonoBehaviour
{
	public void OnGUI()
	{
		const int buttonWidth = 200;
		const int buttonHeigth = 200;
		
		int offset = 100;
		foreach(string clipId in SoundManager.instance.GetAllAudioClipIds())
		{
	
			if (GUI.Button(new Rect(100 + offset, Screen.height / 2, buttonWidth, buttonHeigth), clipId + "\n" + SoundManager.instance.IsPlaying(clipId)))
			{
				SoundManager.instance.PlaySound(clipId);
			}
			// Buttons step 250 px right: the first at x 200, the second at 450.
			offset += 250;
		}
		
		// Any scene other than tmpSoundTest2, including tmpSoundTest1, leads to tmpSoundTest2.
		string nextLevel = Application.loadedLevelName == "tmpSoundTest2" ? "tmpSoundTest1":"tmpSoundTest2";
		if (GUI.Button(new Rect(100 + offset, Screen.height / 2 + 200, buttonWidth, buttonHeigth), "Load " + nextLevel))
		{
			Application.LoadLevel(nextLevel);
		}
	}
}
