/*
 * Registers a list of clips with SoundManager, optionally giving each one volume category through
 * VolumeController, and unregisters them when destroyed. Init runs at most once, and OnDestroy
 * removes clips only if it ran.
 */
using UnityEngine;
using net.mivonor;
using System.Collections.Generic;

namespace cape
{
	public class SoundContainer : MonoBehaviour
	{
		
		public List<AudioClip> audioClips = new List<AudioClip>();
		/// <summary>
		/// Parallel to audioClips by index; a missing, null or empty entry leaves that clip without
		/// a category.
		/// </summary>
		public List<string> audioCategory = new List<string>();
		public bool dontDestroyOnLoad;
		public bool initializeOnAwake = true;
		
		private bool init;

		public void Awake()
		{
			if (initializeOnAwake)
				Init();
			
			if (dontDestroyOnLoad)
				DontDestroyOnLoad(gameObject);
		}
		
		private void Init()
		{
			if (init)
				return;
			
			init = true;
	
			for (int i = 0; i < audioClips.Count; i++)
			{
				// Registered under the clip name; an id already known keeps the earlier clip.
				SoundManager.instance.AddAudioClip(audioClips[i]);
				
				if (audioCategory.Count > i && audioCategory[i] != null && audioCategory[i] != string.Empty)
					VolumeController.instance.SetSoundCategories(audioClips[i].name, new List<string>(new string[]{audioCategory[i]}));
			}
		}
		
		public void OnDestroy()
		{
			// Only clips this container registered are removed.
			if (!init)
				return;

			for (int i = 0; i < audioClips.Count; i++)
			{
				SoundManager.instance.RemoveAudioClip(audioClips[i]);
			}
		}
	}
}
