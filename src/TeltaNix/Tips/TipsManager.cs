/*
 * Fills the dialog's texts from a TipsConfig, shows or hides the cancel button, and fades the
 * dialog in. Confirm and Cancel fade it out and deactivate it, then pass true or false to the
 * callback kept from ShowTips.
 */
using System;
using TeltaNix.UI;
using TeltaNix.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.Tips
{
    /// <summary>
    /// Shows a tip in the dialog, in every scene, and reports which of its buttons was pressed.
    /// </summary>
    public class TipsManager : Singleton<TipsManager>
    {
        public FadingCanvas dialog;
        public Text tipsText;
        public Text confirmText;
        public GameObject cancelButton;

        private Action<bool> done;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        public void ShowTips(TipsConfig config, Action<bool> done)
        {
            // Only one callback is kept, so a second ShowTips before the first dialog closes
            // replaces it.
            this.done = done;
            tipsText.text = config.tips;
            confirmText.text = config.confirm;
            cancelButton.SetActive(config.showCancelButton);
            dialog.FadeIn(0.2f);
        }

        public void Confirm()
        {
            Close(true);
        }

        public void Cancel()
        {
            Close(false);
        }

        private void Close(bool success)
        {
            Action<bool> callback = done;
            dialog.FadeOut(0.2f, () => callback(success), true);
        }
    }
}
