/*
 * Stores game progress and settings in PlayerPrefs through a lazily created shared instance. Flags
 * are saved as 0/1 integers, and list-like progress is saved as one string per key whose entries
 * are joined by the delimiter. Per-level lists add the level number to the key name. The overloads
 * without a level only accept COMPLETED_LEVEL, UNLOCKED and SPECIAL_ITEMS_FOUND. ClearAll wipes
 * progress but keeps the locale and audio settings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


namespace net.cape.legoelves.model
{
    /**
     * Uses PlayerPrefs to save game progress. See the Unity docs: http://docs.unity3d.com/ScriptReference/PlayerPrefs.html
     */
    public class Persistence 
    {
        public enum Keys {GOLDEN_BRICKS, COMPLETED_LEVEL, SPECIAL_ITEMS_FOUND, UNLOCKED, MUSIC_VOLUME};
        /// <summary>
        /// Created on the first Instance() call. The constructor is public too, but every instance
        /// reads and writes the same PlayerPrefs store.
        /// </summary>
        private static Persistence _instance;
        /// <summary>
        /// Separates the entries inside one stored string, so no saved value may contain it.
        /// </summary>
        private string _entryDilimiter = "|";
        public Persistence () 
        {	
            
        }
        
        public static Persistence Instance ()
        {
            if(_instance == null)
            {
                _instance = new Persistence();
            }
            return _instance;
        }
        
        /// <summary>
        /// The stored value is inverted: 0 means new user. A missing key reads as 0, so a first run
        /// reports true.
        /// </summary>
        public bool IsNewUser
        {
            get
            {
                return PlayerPrefs.GetInt("IsNewUser") == 0;
            }
            set
            {
                if(value)
                {
                    PlayerPrefs.SetInt("IsNewUser", 0);
                }
                else
                {
                    PlayerPrefs.SetInt("IsNewUser", 1);
                }
            }
        }

        public bool HasLocale()
        {
            return PlayerPrefs.HasKey("Locale");
        }

        public string Locale
        {
            get
            {
                // Falls back to "English" when nothing is stored. Use HasLocale to tell a saved
                // locale from this default.
                return PlayerPrefs.GetString("Locale", SystemLanguage.English.ToString());
            }
            set
            {
                PlayerPrefs.SetString("Locale", value);
            }
        }

        public bool MusicEnabled
        {
            get
            {
                // Defaults to 1, so music counts as enabled until it is explicitly turned off.
                // EffectsEnabled works the same way.
                return PlayerPrefs.GetInt("MusicEnabled", 1) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("MusicEnabled", value ? 1 : 0);
            }
        }

        public bool EffectsEnabled
        {
            get
            {
                return PlayerPrefs.GetInt("EffectsEnabled", 1) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("EffectsEnabled", value ? 1 : 0);
            }
        }

        public string[] GetValues(Keys key, int level)
        {
            // Key name example: GOLDEN_BRICKS with level 3 becomes "GOLDEN_BRICKS3", while level 0
            // or -1 gives "GOLDEN_BRICKS". A missing key yields "", which RemoveEmptyEntries turns
            // into an empty array.
            var storedValues = PlayerPrefs.GetString(key.ToString() + (level > 0 ? level + "" : ""));
            return storedValues.Split(new []{_entryDilimiter}, System.StringSplitOptions.RemoveEmptyEntries);
        }
        
        public void AddValue(Keys key, int level, string value)
        {
            // A value containing the delimiter would come back as two entries on the next read.
            if(value.IndexOf(_entryDilimiter) != -1)
            {
                Debug.LogError("[Persistence ERROR] Entry '" + value + "' contains the entry delimiter ('" + _entryDilimiter + "'), value not saved");
                return;
            }
            
            List<string> valueList = GetValues(key, level).ToList<string>();
            // Duplicates are rejected, so each stored list holds distinct values.
            if(valueList.Contains(value))
            {
                Debug.LogError("[Persistence ERROR] Entry '" + value + "' already exits in key: " + key.ToString());
                return;
            }
                
            valueList.Add(value);
            // Rewrites the whole joined list under the same key name that GetValues reads.
            PlayerPrefs.SetString(key.ToString() + (level > 0 ? level + "" : ""), string.Join(_entryDilimiter, valueList.ToArray()));
        }

        /// <summary>
        /// Only UNLOCKED allows deletion. Remove drops just the first match. An absent value still
        /// rewrites the unchanged list and returns true.
        /// </summary>
        public bool DeleteValue(Keys key, string value)
        {
            if(key != Keys.UNLOCKED)
            {
                Debug.Log("[Persistence ERROR] You cannot delete values from key: " + key + ", values can only be deleted from Keys.UNLOCKED");
                return false;
            }
            
            List<string> valueList = GetValues(key).ToList<string>();
            valueList.Remove(value);
            PlayerPrefs.SetString(key.ToString(), string.Join(_entryDilimiter, valueList.ToArray()));
            return true;
        }
        
        public void AddValue(Keys key, string value)
        {
            if (!IsValidMethodForInput(key))
                return;
            
            // -1 adds no level suffix, so this targets the bare key that GetValues(key) reads.
            AddValue(key, -1, value);
        }

        public string[] GetValues(Keys key)
        {
            // Returns null, not an empty array, for disallowed keys, so callers must check for
            // null.
            if (!IsValidMethodForInput(key))
                return null;
            var storedValues = PlayerPrefs.GetString(key.ToString());
            return storedValues.Split(new[] {_entryDilimiter}, System.StringSplitOptions.RemoveEmptyEntries);
        }

        private bool IsValidMethodForInput(Keys key)
        {
            if (key != Keys.COMPLETED_LEVEL && key != Keys.UNLOCKED && key != Keys.SPECIAL_ITEMS_FOUND)
            {
                Debug.LogError("[Persistence ERROR] Invalid method for " + key.ToString() + "");
                return false;
            }
            return true;
        }

        public void ClearAll()
        {
            // Per-level keys are removed for levels 1 to 5 only. Deleting "IsNewUser" makes
            // IsNewUser report true again.
            for (int level = 1; level <= 5; level++)
            {
                PlayerPrefs.DeleteKey(Keys.GOLDEN_BRICKS.ToString() + level);
                PlayerPrefs.DeleteKey(Keys.SPECIAL_ITEMS_FOUND.ToString() + level);
            }

            PlayerPrefs.DeleteKey(Keys.SPECIAL_ITEMS_FOUND.ToString());

            PlayerPrefs.DeleteKey(Keys.COMPLETED_LEVEL.ToString());
            
            PlayerPrefs.DeleteKey(Keys.UNLOCKED.ToString());

            PlayerPrefs.DeleteKey("IsNewUser");
        }
    }
}
