/*
 * Plain-class singleton that scales SoundManager output by named categories: a sound id maps to a
 * list of categories, each category has a volume defaulting to 1, and a sound's volume is the
 * product of its categories' volumes times the master volume. It subscribes to SoundManager when
 * created, sets each new source's volume as it starts, and rescales playing sources when a
 * category volume or the master volume changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace net.mivonor {

    public class VolumeController
    {

        private static VolumeController _instance;

        private SoundManager soundManager;

        private Dictionary<string, float> categoryVolume = new Dictionary<string, float>();
        private Dictionary<string, List<string>> soundCategories = new Dictionary<string, List<string>>();

        public static VolumeController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VolumeController();
                    _instance.Init();
                }

                return _instance;
            }
        }

        public void Init()
        {
            soundManager = SoundManager.instance;
            soundManager.OnSoundStarted += HandleSoundStarted;
            soundManager.OnVolumeChanged += HandleVolumeChanged;
        }

        private void HandleVolumeChanged(float volume)
        {
            UpdateAllVolume();
        }

        public void AddSoundToCategory(string soundId, string category)
        {
            if (!soundCategories.ContainsKey(soundId))
                soundCategories.Add(soundId, new List<string>());

            if (!soundCategories[soundId].Contains(category))
                soundCategories[soundId].Add(category);
        }

        public void SetSoundCategories(string soundId, List<string> categories)
        {
            // Stores the caller's list itself, so later changes to that list change the
            // categories.
            soundCategories[soundId] = categories;
        }

        public List<string> GetSoundCategories(string soundId)
        {
            if (soundCategories.ContainsKey(soundId))
                return soundCategories[soundId];

            return new List<string>(); 
        }

        public float GetSoundVolume(string soundId)
        {
            List<string> categories = GetSoundCategories(soundId);
            
            // Product of category volumes: categories at 0.5 and 0.4 give 0.2; no categories give
            // 1.
            float volume = 1;
            
            foreach(string category in categories)
            {
                volume *= GetCategoryVolume(category);
            }
        
            return volume;
        }

        public float GetCategoryVolume(string category)
        {
            if (categoryVolume.ContainsKey(category))
                return categoryVolume[category];

            return 1f;
        }

        public void SetCategoryVolume(string category, float value)
        {
            // Stores the value, then rescales only sounds in this category.
            categoryVolume[category] = value;
            
            UpdateCategoryVolume(category);
        }

        private void HandleSoundStarted(AudioSource audioSource)
        {
            // Category volume times the master volume, as UpdateCategoryVolume sets it.
            audioSource.volume = GetSoundVolume(audioSource.clip.name) * soundManager.volume;
        }

        private void UpdateAllVolume()
        {
            // Visiting only categories with a set volume is enough: any other sound's factor is 1,
            // matching the raw master volume SoundManager has just set.
            foreach (var item in categoryVolume)
            {
                UpdateCategoryVolume(item.Key);
            }
        }

        /// <summary>
        /// A sound in several categories is recomputed from all of them, not only from this one.
        /// </summary>
        private void UpdateCategoryVolume(string category)
        {
            foreach (var item in soundCategories)
            {
                if (item.Value.Contains(category))
                {
                    // Sources are found by name, so the sound id must equal the clip name.
                    List<AudioSource> audioSources = SoundManager.instance.GetAudioSources(item.Key);
                    float volume = GetSoundVolume(item.Key);
                    foreach(AudioSource audioSource in audioSources)
                        audioSource.volume = volume * SoundManager.instance.volume;
                }
            }
        }
    }
}
