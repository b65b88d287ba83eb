/*
 * Caches float preferences by key, reading each from PlayerPrefs the first time GetUserPref asks
 * for it. After that, every call for the key returns the same UserPref object. Callers change
 * value on that object, and nothing reaches PlayerPrefs until SaveData writes every cached entry
 * and saves. The No Ads flag is one such preference, held as 1 or 0.
 */
using System.Collections.Generic;
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.GameSave
{
    /// <summary>
    /// Keeps the player's preferences, read from PlayerPrefs on first use and written by SaveData.
    /// </summary>
    public class PlayerDataManager : Singleton<PlayerDataManager>
    {
        const string NO_ADS = "NO_ADS";

        private Dictionary<string, UserPref> prefs = new Dictionary<string, UserPref>();
        public bool isReady { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
            // Each preference is loaded when first asked for.
            isReady = true;
        }

        public UserPref GetUserPref(string key, float defaultValue)
        {
            UserPref pref;
            // Once a key is cached, later calls ignore defaultValue, so the first caller's default
            // wins.
            if (!prefs.TryGetValue(key, out pref))
            {
                pref = new UserPref { key = key, value = PlayerPrefs.GetFloat(key, defaultValue) };
                prefs[key] = pref;
            }
            return pref;
        }

        public void SaveData()
        {
            foreach (UserPref pref in prefs.Values)
            {
                PlayerPrefs.SetFloat(pref.key, pref.value);
            }
            PlayerPrefs.Save();
        }

        public bool GetNoAds()
        {
            // Only an exact 1 reads as true, so an unset key gives false.
            return GetUserPref(NO_ADS, 0f).value == 1;
        }

        public void SetNoAds(bool noAds)
        {
            GetUserPref(NO_ADS, 0f).value = noAds ? 1 : 0;
        }
    }
}
