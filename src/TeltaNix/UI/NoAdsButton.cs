/*
 * Each time the button is enabled, it stays visible only if AdsManager reports no-ads enabled and
 * the purchase has not been recorded. NoAds starts a purchase; on success it records and saves the
 * flag and then hides the button.
 */
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.GameSave;
using TeltaNix.Utils;

using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.UI
{
	public class NoAdsButton : MonoBehaviour
	{
		void OnEnable()
		{
			// Starting at true hides the button when PlayerDataManager is missing.
			bool noAdsPurchased = true;
			if (PlayerDataManager.IsInstanceExists)
			{
				noAdsPurchased = PlayerDataManager.instance.GetNoAds();
			}

			bool noAdsEnabled = false;
			if (AdsManager.IsInstanceExists)
			{
				noAdsEnabled = AdsManager.instance.NoAdsEnabled();
			}

			gameObject.SetActive(noAdsEnabled && !noAdsPurchased);
		}

		public void NoAds()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(1f);
			}

			if (StoreManager.IsInstanceExists)
			{
				// The purchase result arrives in this callback, and nothing changes unless it
				// reports success.
				StoreManager.instance.Buy((productId, success) =>
				{
					if (success && PlayerDataManager.IsInstanceExists)
					{
						PlayerDataManager.instance.SetNoAds(true);
						PlayerDataManager.instance.SaveData();

						gameObject.SetActive(false);
					}
				});
			}
		}
	}
}
