/*
 * Builds a tips dialog config from two localized texts, the given key's text and the
 * TUTORIAL_CONFIRM label, and shows it through TipsManager. The cancel button stays hidden because
 * showCancelButton keeps its default false, and the callback ignores which button closed the
 * dialog.
 */
using TeltaNix.Localization;
using TeltaNix.Tips;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
    /// <summary>
    /// Shows a localized tutorial text in the tips dialog.
    /// </summary>
    public class TutorialManager : Singleton<TutorialManager>
    {
        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        public void ShowTutorial(string key)
        {
            var config = new TipsConfig();
            config.tips = LocalizationManager.instance.GetLocalizedValue(key);
            config.confirm = LocalizationManager.instance.GetLocalizedValue("TUTORIAL_CONFIRM");
            TipsManager.instance.ShowTips(config, success => { });
        }
    }
}
