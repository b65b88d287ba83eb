/*
 * Drives the main menu. Start hides the panels. The main panel opens when OnAnimationEnded runs or
 * when the mask button cuts the opening animation short; after that, the mask button closes the
 * settings submenu. isGameStarted blocks repeat StartGame calls and is cleared whenever the main
 * panel opens. The shop fades the main panel out before opening the preview, and closing it fades
 * the preview out before reopening the main panel.
 */
using TeltaNix.Bridge;
using TeltaNix.Character;
using TeltaNix.Manager;
using TeltaNix.Utils;
using TeltaNix.Audio;

using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.UI
{
	public class MainUIController : Singleton<MainUIController>
	{
		public Animator openningAnimator;
		public FadingCanvas mainPanel;
		public GameObject menuPanel;
		public PlayerPreviewController shipPanel;

		protected bool isSubMenuOpen;
		protected bool isAnimateEnded;
		protected bool isGameStarted;

		protected virtual void Start()
		{
			mainPanel.gameObject.SetActive(false);
			menuPanel.SetActive(false);

			isSubMenuOpen = false;

			if (shipPanel != null)
			{
				shipPanel.gameObject.SetActive(false);
			}
		}

		public virtual void OnAnimationEnded()
		{
			isAnimateEnded = true;
			OpenMainPanel();
		}

		public virtual void MaskButtonClicked()
		{
			if (!isAnimateEnded)
			{
				// Sets the animator's "Skip" trigger and opens the main panel at once.
				openningAnimator.SetTrigger("Skip");

				isAnimateEnded = true;
				OpenMainPanel();

				if (AudioPlayer.IsInstanceExists)
				{
					AudioPlayer.instance.PlayMusic();
				}
			}
			else if (isSubMenuOpen)
			{
				if (AudioPlayer.IsInstanceExists)
				{
					AudioPlayer.instance.PlaySFX(0.85f);
				}

				isSubMenuOpen = false;
				menuPanel.SetActive(false);
			}
		}

		public virtual void StartGame()
		{
			// Ignores further presses, such as a double tap during the fade.
			if (isGameStarted)
			{
				return;
			}
			isGameStarted = true;

			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(1f);
			}

			mainPanel.FadeOut(0.2f, null, true);

			if (SceneLoadManager.IsInstanceExists)
			{
				SceneLoadManager.instance.LoadSceneById(1, false, false);
			}
		}

		public virtual void OpenSetting()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(1f);
			}

			menuPanel.SetActive(true);
			isSubMenuOpen = true;
		}

		public virtual void OpenShop()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(1f);
			}

			if (AdsManager.IsInstanceExists)
			{
				AdsManager.instance.ShowBannerAd();
			}

			mainPanel.FadeOut(0.2f, () =>
			{
				// shipPanel is used here without the null check that Start applies.
				shipPanel.OpenPreview();
			}, true);
		}

		public virtual void CloseShop()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(0.8f);
			}

			if (AdsManager.IsInstanceExists)
			{
				AdsManager.instance.HideBannerAd();
			}

			// shipPanel must carry a FadingCanvas component for this fade.
			shipPanel.GetComponent<FadingCanvas>().FadeOut(0.5f, () =>
			{
				OpenMainPanel();
			}, true);
		}

		public virtual void OpenPrivacyPolicy()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(1f);
			}

			if (ServicesManager.IsInstanceExists)
			{
				ServicesManager.instance.OpenURL("http://www.studio.example/games/privacy-policy");
			}
		}

		void OpenMainPanel()
		{
			// Reopening the menu allows StartGame to run again.
			isGameStarted = false;
			mainPanel.FadeIn(0.5f, null);
		}
	}
}
