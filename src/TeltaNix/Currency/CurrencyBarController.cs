/*
 * Shows two currency balances as whole numbers and keeps them current while enabled. OnEnable
 * fills both labels from CurrencyManager and then subscribes to CurrencyUpdated. OnDisable
 * unsubscribes, so a disabled bar gets no updates.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Utils;

namespace TeltaNix.Currency
{
    public class CurrencyBarController : MonoBehaviour
    {
        public Text currencyText0;
        public Text currencyText1;

        void OnEnable()
        {
            currencyText0.text = string.Format("{0:F0}", CurrencyManager.instance.GetCurrency(0));
            currencyText1.text = string.Format("{0:F0}", CurrencyManager.instance.GetCurrency(1));
            CurrencyManager.CurrencyUpdated += OnCurrencyUpdated;
        }

        void OnDisable()
        {
            CurrencyManager.CurrencyUpdated -= OnCurrencyUpdated;
        }

        private void OnCurrencyUpdated(float count, int index)
        {
            // Any index other than 0 writes to the second label; with F0, a balance of 12.6
            // displays as 13.
            if (index == 0)
            {
                currencyText0.text = string.Format("{0:F0}", count);
            }
            else
            {
                currencyText1.text = string.Format("{0:F0}", count);
            }
        }
    }
}
