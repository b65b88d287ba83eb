/*
 * Holds the player's currency balances as saved preferences and announces every change. Start
 * waits until PlayerDataManager exists and is ready, then loads one preference per currency under
 * keys CURRENCY_0, CURRENCY_1 and so on, each defaulting to 0, and sets isReady. Until then
 * currencies is null, so GetCurrency returns 0 and Earn and Consume do nothing. Earn and Consume
 * change a balance and raise CurrencyUpdated with the new value and its index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeltaNix.Utils;
using TeltaNix.GameSave;
using System;

namespace TeltaNix.Currency
{
    public class CurrencyManager : Singleton<CurrencyManager>
    {
        public static string CURRENCY_PREFIX = "CURRENCY_";
        
        public static event Action<float, int> CurrencyUpdated;

        private List<UserPref> currencies = null;
        public bool isReady { get; private set; }

        /// <summary>
        /// Valid indices run from 0 to currencyCount - 1; the value must be set before Start builds
        /// the list.
        /// </summary>
        public int currencyCount = 1;

        protected override void Awake()
        {
            base.Awake();
            // Keeps the balances and their subscribers across scene loads.
            DontDestroyOnLoad(gameObject);
        }

        IEnumerator Start()
        {
            while (!PlayerDataManager.IsInstanceExists || !PlayerDataManager.instance.isReady) yield return new WaitForEndOfFrame();
            currencies = new List<UserPref>();
            for (int i = 0; i < currencyCount; i++)
            {
                UserPref pref = PlayerDataManager.instance.GetUserPref(CURRENCY_PREFIX + i, 0f);
                currencies.Add(pref);
                if (CurrencyUpdated != null) { CurrencyUpdated(pref.value, i); }
            }
            isReady = true;
        }

        public float GetCurrency(int index)
        {
            if (currencies != null && index >= 0 && index < currencies.Count)
            {
                return currencies[index].value;
            }
            else
            {
                return 0;
            }
        }

        public void Earn(float count, int index = 0)
        {
            if (currencies != null && index >= 0 && index < currencies.Count)
            {
                currencies[index].value += count;
                // Earn writes the player data right after changing the balance.
                PlayerDataManager.instance.SaveData();
                if (CurrencyUpdated != null) { CurrencyUpdated(currencies[index].value, index); }
            }
        }

        public bool Consume(float count, int index = 0)
        {
            // The balance must cover the whole amount: with 50 held, Consume(60) returns false and
            // changes nothing, while Consume(50) leaves 0.
            if (currencies != null && index >= 0 && index < currencies.Count && currencies[index].value >= count)
            {
                currencies[index].value -= count;
                PlayerDataManager.instance.SaveData();
                if (CurrencyUpdated != null) { CurrencyUpdated(currencies[index].value, index); }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
