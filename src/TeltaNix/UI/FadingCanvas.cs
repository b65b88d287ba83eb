using UnityEngine;
using System;

namespace TeltaNix.UI
{
	/// <summary>
	/// Eases the alpha of the object's CanvasGroup with iTween.
	/// </summary>
	public class FadingCanvas : MonoBehaviour
	{
		Action fadeComplete;
		bool deactivate;

		public void FadeIn(float duration, Action onComplete = null)
		{
			if (!gameObject.activeSelf)
			{
				GetComponent<CanvasGroup>().alpha = 0;
				gameObject.SetActive(true);
			}

			Fade(1, duration, onComplete, false);
		}

		/// <summary>
		/// Without unlockFaded the object stays active, unseen.
		/// </summary>
		public void FadeOut(float duration, Action onComplete = null, bool unlockFaded = false)
		{
			Fade(0, duration, onComplete, unlockFaded);
		}

		void Fade(float to, float duration, Action onComplete, bool unlockFaded)
		{
			// A fade still running would send its end to this one.
			iTween running = GetComponent<iTween>();
			if (running != null)
			{
				Destroy(running);
			}

			fadeComplete = onComplete;
			deactivate = unlockFaded;

			iTween.ValueTo(gameObject, iTween.Hash(
				"from", GetComponent<CanvasGroup>().alpha,
				"to", to,
				"time", duration,
				"onupdate", "OnFadeUpdate",
				"oncomplete", "OnFadeComplete"
			));
		}

		void OnFadeUpdate(object value)
		{
			GetComponent<CanvasGroup>().alpha = (float)value;
		}

		void OnFadeComplete()
		{
			// Taken first: onComplete may start the next fade.
			Action done = fadeComplete;
			fadeComplete = null;

			if (deactivate)
			{
				gameObject.SetActive(false);
			}

			if (done != null)
			{
				done();
			}
		}
	}
}
