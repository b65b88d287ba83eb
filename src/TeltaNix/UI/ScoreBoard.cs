/*
 * Shows a score in the Text on the same GameObject with a short blink. iTween fades the alpha from
 * 1 to 0 over 0.05 s, the text is swapped, and it fades back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.UI
{
	[RequireComponent(typeof(Text))]
	public class ScoreBoard : MonoBehaviour
	{
		public string scoreFormat;

		Text scoreText;
		float newScore;

		void Awake()
		{
			scoreText = GetComponent<Text>();
		}

		public void UpdateScore(float score)
		{
			newScore = score;
			// An iTween component still on the object means a blink is running, so only the text
			// is updated. newScore is set first, so OnScaleInEnd shows the latest value.
			if (GetComponent<iTween>() != null)
			{
				UpdateText();
				return;
			}

			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 1,
				"to", 0,
				"time", 0.05f,
				"onupdate", "OnUpdateScale",
				"oncomplete", "OnScaleInEnd"
			));
		}

		void OnUpdateScale(object value)
		{
			Color c = scoreText.color;
			scoreText.color = new Color(c.r, c.g, c.b, (float)value);
		}

		void OnScaleInEnd()
		{
			UpdateText();

			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0,
				"to", 1,
				"time", 0.05f,
				"onupdate", "OnUpdateScale"
			));
		}

		void UpdateText()
		{
			scoreText.text = string.Format(scoreFormat, newScore);
		}
	}
}
