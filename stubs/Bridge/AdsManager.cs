// Stand-in for the ad network: prints the ad it would show or hide, and nothing once No Ads is bought.
using TeltaNix.GameSave;
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Bridge
{
    public class AdsManager : Singleton<AdsManager>
    {
        /// <summary>
        /// Whether this scene offers the No Ads purchase.
        /// </summary>
        public bool noAdsEnabled;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        public bool NoAdsEnabled()
        {
            return noAdsEnabled;
        }

        public void ShowBannerAd()
        {
            Print("banner shown");
        }

        public void HideBannerAd()
        {
            Print("banner hidden");
        }

        public void ShowNativeAd()
        {
            Print("native ad shown");
        }

        public void HideNativeAd()
        {
            Print("native ad hidden");
        }

        public void ShowInterstitialAd()
        {
            Print("interstitial shown");
        }

        void Print(string message)
        {
            if (!PlayerDataManager.IsInstanceExists || !PlayerDataManager.instance.GetNoAds())
            {
                Debug.Log("Ads: " + message);
            }
        }
    }
}
