/*
 * Button handlers for the win screen. Each plays a click sound when an AudioPlayer exists, then
 * returns to the menu, opens an external page, or reloads the current scene for another round.
 * Every manager call is skipped when that singleton is absent.
 */
using TeltaNix.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using TeltaNix.UI;
using TeltaNix.Manager;
using TeltaNix.Bridge;
using TeltaNix.Utils;

namespace TeltaNix.TheStars
{
    public class Victory : MonoBehaviour
    {
        /// <summary>
        /// Return to menu
        /// </summary>
        public void LeaveGame()
        {
            if (AudioPlayer.IsInstanceExists)
                AudioPlayer.instance.PlaySFX(0.7f);

            if (AdsManager.IsInstanceExists)
                AdsManager.instance.HideNativeAd();

            // Scene 0 is loaded. Random.Range with integer bounds returns 0 or 1, so the last
            // argument is true on about half the calls.
            if (SceneLoadManager.IsInstanceExists)
                SceneLoadManager.instance.LoadSceneById(0, false, (Random.Range(0, 2) == 0));
        }

        /// <summary>
        /// Open the more games URL
        /// </summary>
        public void MoreGame()
        {
            if (AudioPlayer.IsInstanceExists)
                AudioPlayer.instance.PlaySFX(1);

            if (ServicesManager.IsInstanceExists)
                ServicesManager.instance.OpenURL("http://www.moregames.example");
        }

        /// <summary>
        /// Load next level
        /// </summary>
        public void NextLevel()
        {
            if (AudioPlayer.IsInstanceExists)
                AudioPlayer.instance.PlaySFX(1);

            // Hide native ads
            if (AdsManager.IsInstanceExists)
                AdsManager.instance.HideNativeAd();

            // Reloads the active scene by build index; no level number is passed here.
            if (SceneLoadManager.IsInstanceExists)
                SceneLoadManager.instance.LoadSceneById(SceneManager.GetActiveScene().buildIndex, true, (Random.Range(0, 2) == 0));
        }
    }
}
