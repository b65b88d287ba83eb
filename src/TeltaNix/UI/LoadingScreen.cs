/*
 * A loading overlay that survives scene loads. ShowLoadingCanvas resets its state and shows it.
 * Update then fills a progress bar over loadingDuration, capped at 99%. Once OnSceneLoaded has
 * been called and at least loadingDuration plus 0.5 s have passed, iTween fades a black mask to
 * opaque over fadingDuration. After that the overlay is hidden and
 * SceneLoadManager.OnLoadingScreenClosed is called.
 */
using TeltaNix.Manager;
using TeltaNix.Utils;

using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.UI
{
	public class LoadingScreen : Singleton<LoadingScreen>
	{
		public Image screen;
		public Image mask;

		public Text tipsText;
		public Text progressText;

		public Image fillImage;

		public float loadingDuration = 3f;
		public float fadingDuration = 2f;

		UnityEngine.Camera loadingScreenCamera;
		CanvasGroup canvasGroup;

		bool startLoading;
		bool closing;

		bool sceneLoaded;
		float timer = 0;

		protected override void Awake()
		{
			base.Awake();

			loadingScreenCamera = GetComponentInChildren<UnityEngine.Camera>();
			canvasGroup = GetComponentInChildren<CanvasGroup>();

			// Keeps the overlay alive through the scene change it covers.
			DontDestroyOnLoad(gameObject);
		}

		// Use this for initialization
		void Start()
		{
			if (loadingScreenCamera != null)
			{
				loadingScreenCamera.enabled = false;
			}
		}

		// Update is called once per frame
		void Update()
		{
			if (!startLoading || closing)
			{
				return;
			}

			// With loadingDuration 3, the bar reaches 99% at 3 s. Closing can start at 3.5 s at
			// the earliest, or later when OnSceneLoaded arrives.
			if (timer > loadingDuration)
			{
				if (sceneLoaded && timer >= loadingDuration + 0.5f)
				{
					CloseLoadingCanvas();
				}
			}
			else if (progressText != null)
			{
				// Clamped to 0.99 so the bar never reads 100% before the fade begins.
				float timeElapsed = Mathf.Clamp(timer / loadingDuration, 0, 0.99f);

				fillImage.fillAmount = timeElapsed;
				fillImage.color = Color.Lerp(Color.grey, Color.cyan, timeElapsed);
				progressText.text = string.Format("{0:F0}%", timeElapsed * 100);
			}

			timer += Time.deltaTime;
		}

		public void ShowLoadingCanvas(Sprite image = null, string tips = "")
		{
			if (screen != null && image != null)
			{
				screen.sprite = image;
			}

			if (tipsText != null)
			{
				tipsText.text = tips;
			}

			startLoading = true;
			sceneLoaded = false;
			closing = false;
			timer = 0;

			// A previous close left the mask opaque, so it is reset to transparent here.
			mask.color = new Color(0, 0, 0, 0);
			fillImage.fillAmount = 0;

			if (canvasGroup != null)
			{
				canvasGroup.alpha = 1;
			}

			if (loadingScreenCamera != null)
			{
				loadingScreenCamera.enabled = true;
			}
		}

		public void OnSceneLoaded()
		{
			sceneLoaded = true;
		}

		void CloseLoadingCanvas()
		{
			// iTween calls OnUpdateMask and OnCloseLoadingCanvasComplete by name on this
			// GameObject.
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0,
				"to", 1,
				"time", fadingDuration,
				"onupdate", "OnUpdateMask",
				"oncomplete", "OnCloseLoadingCanvasComplete"
			));

			// Stops Update, so no second tween is started while this one runs.
			closing = true;
		}

		void OnUpdateMask(object value)
		{
			if (mask != null)
			{
				mask.color = new Color(0, 0, 0, (float)value);
			}
		}

		void OnCloseLoadingCanvasComplete()
		{
			canvasGroup.alpha = 0;

			if (SceneLoadManager.IsInstanceExists)
			{
				SceneLoadManager.instance.OnLoadingScreenClosed();
			}

			if (loadingScreenCamera != null)
			{
				loadingScreenCamera.enabled = false;
			}
		}
	}
}
