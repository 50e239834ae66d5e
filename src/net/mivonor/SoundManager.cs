/*
 * Lazily created singleton that plays clips through pooled AudioSource objects. Clips are
 * registered by id, by default the clip name, and can be played by id or directly; each play pops
 * a pooled source, names it after the clip, applies the master volume and tracks it in
 * currentAudioSources. Update reaps sources that stopped, and these, like ones stopped through
 * StopSound, are removed, reported through OnSoundStopped and destroyed rather than pooled again;
 * the pool is refilled to initialPoolSize whenever it runs empty. Lookups by AudioClip compare
 * source names, so they use the clip name, not a custom id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace net.mivonor
{
	public class SoundManager : MonoBehaviour
	{
		public delegate void SoundManagerSoundEvent(AudioSource audioSource);
		public delegate void SoundManagerClipEvent(AudioClip audioClip);
		public delegate void SoundManagerVolumeEvent(float volume);
		
		public SoundManagerSoundEvent OnSoundStarted;
		public SoundManagerSoundEvent OnSoundStopped;
		public SoundManagerClipEvent OnClipAdded;
		public SoundManagerClipEvent OnClipRemoved;
		public SoundManagerVolumeEvent OnVolumeChanged;
		
		/// <summary>
		/// With the default 15, each refill creates 15 child objects.
		/// </summary>
		public int initialPoolSize = 15;
		
		private bool isApplicationPaused;
	
		private Stack<AudioSource> pool = new Stack<AudioSource>();
		private List<AudioSource> currentAudioSources = new List<AudioSource>();
		
		private Dictionary<string, AudioClip> cachedAudioClips = new Dictionary<string, AudioClip>();
		
		private static SoundManager _instance;
		/// <summary>
		/// Set on quit so instance returns null instead of building a new manager during shutdown.
		/// </summary>
		private static bool gameIsQuit = false;
		
		public static SoundManager instance
		{
			get
			{
				if (_instance == null && !gameIsQuit)
				{
					GameObject soundManagerGO = new GameObject();
					soundManagerGO.name = "_SoundManager";
					// Kept across scene loads, so registered clips and playing sounds persist.
					DontDestroyOnLoad(soundManagerGO);
					
					_instance = soundManagerGO.AddComponent<SoundManager>();
					_instance.Init();
				}
				
				return _instance;
			}
		}
		
		private float _volume = 1f;
		public float volume
		{
			set
			{
				_volume = value;
				
				// Applies the raw master volume to every playing source first; OnVolumeChanged
				// listeners such as VolumeController then reapply category scaling on top.
				UpdateSoundsVolume();
				
				if (OnVolumeChanged != null)
				  OnVolumeChanged(volume);
			}
			get{ return _volume; }
		}
		
		public void Init()
		{
			FillPool();
		}
		
		
		public void OnApplicationQuit()
		{
			// Set before the destroy so lookups during other objects' teardown don't recreate the
			// manager.
			gameIsQuit = true;

			DestroyImmediate(gameObject);
		}
		
		
		private void FillPool()
		{
			// Tops the pool up: with 3 left and size 15, 12 are created; a negative difference
			// creates none.
			int amountToPool = initialPoolSize - pool.Count;
			
			for ( int i = 0; i < amountToPool; ++i )
			{				
				GameObject go = new GameObject("PooledSound");
				// Children of the manager share its DontDestroyOnLoad lifetime.
				go.transform.parent = transform;
				
				AudioSource audioSource = go.AddComponent<AudioSource>();
				pool.Push(audioSource);
			}
		}
		
		public void AddAudioClip(AudioClip clip)
		{
			AddAudioClip(clip, clip.name);
		}

		public void AddAudioClip(AudioClip clip, string clipId)
		{
			// First registration of an id wins; a later add with the same id is ignored and raises
			// no OnClipAdded.
			if (cachedAudioClips.ContainsKey(clipId))
				return;
			
			cachedAudioClips.Add(clipId, clip);
			
			if (OnClipAdded != null)
				OnClipAdded(clip);
		}
		
		public bool ContainsAudioClip(AudioClip clip)
		{
			return cachedAudioClips.ContainsValue(clip);
		}
		
		public bool ContainsAudioClip(string clipId)
		{
			return cachedAudioClips.ContainsKey(clipId);	
		}
		
		public List<AudioClip> GetAllAudioClips()
		{
			return cachedAudioClips.Values.ToList();	
		}
		
		public List<string> GetAllAudioClipIds()
		{
			return cachedAudioClips.Keys.ToList();
		}
		
		public void RemoveAudioClip(AudioClip clip)
		{
			RemoveAudioClip(clip.name);
		}
		
		public void RemoveAudioClip(string clipId)
		{
			if (cachedAudioClips.ContainsKey(clipId))
			{
				AudioClip clip = cachedAudioClips[clipId];
				cachedAudioClips.Remove(clipId);
				if (OnClipRemoved != null)
					OnClipRemoved(clip);
			}
		}

		public AudioSource PlaySound(string clipId, bool loop = false, Transform parent = null)
		{
			// An unknown id plays nothing and returns null, so callers must check the result.
			if (!cachedAudioClips.ContainsKey(clipId))
				return null;

			return PlaySound(cachedAudioClips[clipId], loop, parent);
		}

		/// <summary>
		/// The clip need not be registered.
		/// </summary>
		public AudioSource PlaySound(AudioClip clip, bool loop = false, Transform parent = null)
		{
			AudioSource audioSource = CreateAudioSource(clip);
		
			if (parent != null)
				audioSource.transform.parent = parent;
			
			// Raw master volume; OnSoundStarted listeners can rescale it right after Play.
			audioSource.volume = volume;
			audioSource.loop = loop;
			audioSource.Play();
			
			currentAudioSources.Add(audioSource);
			
			if (OnSoundStarted != null)
				OnSoundStarted(audioSource);

			return audioSource;	
		}
		
		private AudioSource CreateAudioSource(AudioClip clip)
		{
			if (pool.Count == 0)
				FillPool();
			
			AudioSource audioSource = pool.Pop();
			
			// This name is what GetAudioSource, StopSound and IsPlaying match on.
			audioSource.name = clip.name;
			audioSource.clip = clip;
			
			return audioSource;
		}
		
		public AudioSource GetAudioSource(AudioClip clip)
		{
			return GetAudioSource(clip.name);
		}

		public AudioSource GetAudioSource(string clipId)
		{
			// First match in play order, or null.
			foreach (AudioSource audioSource in currentAudioSources)
			{
				if (audioSource.name == clipId)
				{
					return audioSource;
				}
			}	
			
			return null;
		}
		
		public List<AudioSource> GetAudioSources(AudioClip clip)
		{
			return GetAudioSources(clip.name);
		}

		public List<AudioSource> GetAudioSources(string clipId)
		{
			List<AudioSource> audioSources = new List<AudioSource>();
			
			foreach (AudioSource audioSource in currentAudioSources)
			{
				if (audioSource.name == clipId)
				{
					audioSources.Add(audioSource);
				}
			}	
			
			return audioSources;
		}
		
		public void StopSound(string clipId)
		{
			// Matches are gathered first because HandleSoundComplete removes from
			// currentAudioSources, which must not change while it is iterated.
			List<AudioSource> audioSources = new List<AudioSource>();
			
			for (int i = 0; i < currentAudioSources.Count; i++)
			{
				AudioSource audioSource = currentAudioSources[i];	
				
				if (audioSource.name == clipId)
				{
					audioSources.Add(audioSource);
				}
			}			
			
			for(int j = 0; j < audioSources.Count(); j++)
			{
				audioSources[j].Stop();
				HandleSoundComplete(audioSources[j]);
			}
		}
		
		public void StopSound(AudioClip clip)
		{
			StopSound(clip.name);
		}
		
		private void HandleSoundComplete(AudioSource audioSource)
		{
			if (currentAudioSources.Contains(audioSource))
			{
				currentAudioSources.Remove(audioSource);
				
				if (OnSoundStopped != null)
				    OnSoundStopped(audioSource);
				
				// Destroyed, not pushed back, so the pool shrinks with each play until FillPool
				// refills it.
				Destroy(audioSource.gameObject);
			}		
		}
		
		/// <summary>
		/// Sources that finished since the last Update are still tracked but report false.
		/// </summary>
		public bool IsPlaying()
		{
			foreach (AudioSource audioSource in currentAudioSources)
			{
				if (audioSource.isPlaying)
					return true;
			}
			return false;
		}
		
		public bool IsPlaying(AudioClip clip)
		{
			return IsPlaying(clip.name);
		}
		
		public bool IsPlaying(string clipId)
		{		
			IEnumerable<AudioSource> sourcesWithClip = currentAudioSources.Where(audioSource => audioSource.name == clipId);
			foreach(AudioSource audioSource in sourcesWithClip)
			{
				if (audioSource.isPlaying)
					return true;
			}
			
			return false;
		}
		
		public void Update()
		{
			// While paused no source is reaped.
			if (isApplicationPaused)
				return;
			
			CheckSoundsComplete();
		}
		
		void OnApplicationPause(bool pause)
		{
			isApplicationPaused = pause;
		}
		
		/// <summary>
		/// Collect-then-remove for the same reason as StopSound; a looping source never stops by
		/// itself, so it stays tracked until StopSound.
		/// </summary>
		public void CheckSoundsComplete()
		{
			List<AudioSource> soundsCompletet = new List<AudioSource>();
			
			foreach(AudioSource audioSource in currentAudioSources)
			{
				if (audioSource.isPlaying == false)
					soundsCompletet.Add(audioSource);
			}
			
			foreach(AudioSource audioSource in soundsCompletet)
			{
				HandleSoundComplete(audioSource);
			}
		}
		
		
		private void UpdateSoundsVolume()
		{
			foreach(AudioSource audioSource in currentAudioSources)
			{
				// Sets the raw master volume, dropping category scaling until a volume listener
				// reapplies it.
				audioSource.volume = volume;
			}
		}
	}
}
