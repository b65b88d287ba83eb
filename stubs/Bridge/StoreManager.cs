// Stand-in for the app store: every purchase comes back unpaid.
using System;
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Bridge
{
    public class StoreManager : Singleton<StoreManager>
    {
        const string NO_ADS_PRODUCT = "no_ads";

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Buys No Ads; done gets the product and false, as no store is there to pay.
        /// </summary>
        public void Buy(Action<string, bool> done)
        {
            Debug.Log("Store: " + NO_ADS_PRODUCT + " not paid");
            done(NO_ADS_PRODUCT, false);
        }
    }
}
