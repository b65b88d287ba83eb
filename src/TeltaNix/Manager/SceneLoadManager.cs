using System;
using System.Collections;
using TeltaNix.Bridge;
using TeltaNix.Localization;
using TeltaNix.UI;
using TeltaNix.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TeltaNix.Manager
{
    /// <summary>
    /// Loads the scenes behind the loading screen and tells when the new one is ready.
    /// </summary>
    public class SceneLoadManager : Singleton<SceneLoadManager>
    {
        public static event Action SceneLoaded;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        public void LoadSceneById(int sceneId, bool showTips, bool showAd)
        {
            if (showAd && AdsManager.IsInstanceExists)
            {
                AdsManager.instance.ShowInterstitialAd();
            }

            if (LoadingScreen.IsInstanceExists)
            {
                LoadingScreen.instance.ShowLoadingCanvas(tips: showTips ? LocalizationManager.instance.GetLocalizedValue("LOADING_TIPS") : "");
            }

            SceneManager.LoadScene(sceneId);

            if (LoadingScreen.IsInstanceExists)
            {
                // The loading screen calls OnLoadingScreenClosed once it has faded.
                LoadingScreen.instance.OnSceneLoaded();
            }
            else
            {
                StartCoroutine(RaiseSceneLoaded());
            }
        }

        public void OnLoadingScreenClosed()
        {
            if (SceneLoaded != null)
            {
                SceneLoaded();
            }
        }

        /// <summary>
        /// Waits a frame, so the new scene's Start has run.
        /// </summary>
        IEnumerator RaiseSceneLoaded()
        {
            yield return null;
            OnLoadingScreenClosed();
        }
    }
}
