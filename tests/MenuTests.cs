/*
 * Plays the first game's menu to check the currency balances and their saving, the no-ads button
 * hiding itself, and the privacy-policy switch. Each test starts with an empty save folder of its
 * own.
 */
using TeltaNix.Bridge;
using TeltaNix.Currency;
using TeltaNix.GameSave;
using TeltaNix.UI;
using UnityEngine;
using Xunit;

namespace TeltaNix.Tests
{
    public class MenuTests : Play
    {
        [Fact]
        public void CurrencyIsEarnedConsumedOnlyWhenCoveredAndLoadedAgainAtTheNextStart()
        {
            Start("stars");
            var bank = CurrencyManager.instance;
            bank.Earn(50, 0);
            Assert.Equal("50", Shown("GemBalanceText"));
            // Consuming 60 against a balance of 50 fails and leaves it untouched; consuming 20
            // later succeeds and leaves 30.
            Assert.False(bank.Consume(60, 0));
            bank.Earn(5, 1);
            Assert.True(bank.Consume(20, 0));
            Assert.Equal("30", Shown("GemBalanceText"));
            Assert.Equal("5", Shown("CoreBalanceText"));

            // A second Start in the same save folder must read back the 30 gems and the 5 cores.
            Start("stars");
            Assert.Equal("30", Shown("GemBalanceText"));
            Assert.Equal(5, CurrencyManager.instance.GetCurrency(1));
        }

        [Fact]
        public void NoAdsShowsOnlyWhenEnabledAndUnboughtAndBuyingItIsAnsweredUnpaid()
        {
            Start("stars");
            var button = Find<NoAdsButton>().gameObject;
            Assert.Contains("Store: no_ads not paid", Run("click NoAdsButton.NoAds"));
            Assert.True(button.activeSelf);
            Assert.False(PlayerDataManager.instance.GetNoAds());

            PlayerDataManager.instance.SetNoAds(true);
            button.SetActive(false);
            // Turning the button off and on again makes it check once more; with no ads owned, it
            // switches itself off.
            button.SetActive(true);
            Assert.False(button.activeSelf);
            PlayerDataManager.instance.SetNoAds(false);
            AdsManager.instance.noAdsEnabled = false;
            button.SetActive(true);
            Assert.False(button.activeSelf);
        }

        [Fact]
        public void ThePrivacyPolicyButtonFollowsTheServicesSetting()
        {
            Start("stars");
            Assert.NotNull(Find<PrivacyPolicySwitch>());
            Assert.Contains("OpenURL: http://www.studio.example/games/privacy-policy", Run("click MainUIController.OpenPrivacyPolicy"));
            // With the setting off, a newly made switch deactivates its own object within 0.1
            // second.
            ServicesManager.instance.privacyPolicyEnabled = false;
            var button = new GameObject("PrivacyPolicyButton").AddComponent<PrivacyPolicySwitch>();
            Run("wait 0.1");
            Assert.False(button.gameObject.activeSelf);
        }
    }
}
