/*
 * Runs one mini-game round's UI and its saved records. Start reads this game's prefs from
 * PlayerDataManager, using keys built from gameName plus a suffix, and hides every canvas. It then
 * waits until something subscribes to GameInit or GameStart before raising GameInit. When
 * SceneLoadManager reports the scene loaded, the intro may be shown first, and GameStarted then
 * resets time and score, fades the game canvas in and raises GameStart. Game code adds points
 * through Score and ends the round with GameOver, which pauses, updates the counter, level and
 * score prefs, fills the win or lose canvas and saves.
 */
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.GameSave;
using TeltaNix.Manager;
using TeltaNix.Utils;
using TeltaNix.Localization;
using TeltaNix.Tips;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TeltaNix.UI
{
	public class GameUIController : Singleton<GameUIController>
	{
		[Header("Game Setting")]
		public string gameName = "MINI_GAME";
		/// <summary>
		/// Composite format passed to string.Format with the score as {0}; for example "{0:F0}"
		/// turns 12.6 into "13".
		/// </summary>
		public string scoreFormat;
		/// <summary>
		/// When true, a round starts from the score saved by the last won round. A loss stores 0,
		/// so the next round starts from zero.
		/// </summary>
		public bool inheritHistory = true;

		public bool showIntro = true;
		/// <summary>
		/// Works with the saved intro-skip pref: once SkipIntro has stored 1, CanShowIntro stops
		/// showing the intro.
		/// </summary>
		public bool oneTimeIntro = true;
		/// <summary>
		/// When true, the intro fades out by itself after 2 s and the game starts. When false, a
		/// tips dialog opens two seconds after the intro fades in and the game waits for the skip
		/// button.
		/// </summary>
		public bool autoFadeOut = true;

		[Header("Info Canvas")]
		public FadingCanvas introCanvas;
		public Button introSkipButton;

		[Header("Game Canvas")]
		public FadingCanvas gameCanvas;
		public Text gameLevelText;
		public ScoreBoard scoreBoard;
		public Text bestScoreText;

		[Header("Pause Canvas")]
		public FadingCanvas pauseCanvas;

		[Header("Winning Canvas")]
		public bool showBannerWhenWinning = false;
		public GameObject winningCanvas;
		public GameObject nativeAdReserveObject;
		public Text winningScoreText;
		public Text winningBestScoreText;
		public GameObject newRecordObject;
		public AudioClip winningClip;

		[Header("Losing Canvas")]
		public bool showBannerWhenLosing = false;
		public GameObject losingCanvas;
		public Text losingScoreText;
		public Text losingBestScoreText;
		public AudioClip losingClip;

		/// <summary>
		/// These are static, so every instance shares them and handlers stay attached across scene
		/// loads unless they remove themselves.
		/// </summary>
		public static event Action GameInit;
		public static event Action GameStart;
		public static event Action GamePause;
		public static event Action GameResume;
		public static event Action GameWin;

		public bool paused { get; private set; }
		public bool isGameStart { get; private set; }
		public bool isGameOver { get; private set; }

		/// <summary>
		/// Grows in Update only while not paused and is reset in GameStarted.
		/// </summary>
		public float timeElapsed { get; private set; }
		public float gameScore { get; private set; }
		public float bestScore { get; private set; }
		/// <summary>
		/// Returns 0 until Start has fetched counterPref.
		/// </summary>
		public int gameCounter
		{
			get
			{
				if (counterPref != null)
				{
					return (int)counterPref.value;
				}
				return 0;
			}
		}

		/// <summary>
		/// Has no null check, so it is only valid once Start has fetched gameLevelPref.
		/// </summary>
		public int gameLevel
		{
			get
			{
				return (int)gameLevelPref.value;
			}
		}

		UserPref scorePref;
		UserPref historyScorePref;
		UserPref counterPref;
		UserPref gameLevelPref;
		UserPref showIntroPref;

		/// <summary>
		/// Not prefixed with gameName, so every game reading this key shares one level.
		/// </summary>
		const string GAME_LEVEL = "GAME_LEVEL";

		const string SCORE_SUFFIX = "_SCORE";
		const string HISTORY_SCORE_SUFFIX = "_HISTORY_SCORE";
		const string COUNTER_SUFFIX = "_COUNTER";
		const string INTRO_SKIP_SUFFIX = "_INTRO_SKIP";

		const string LOCALIZATION_GAME_LEVEL_SUFFIX = "_GAME_LEVEL";
		const string INTRO_TIPS_SUFFIX = "_INTRO_TIPS";
		const string INTRO_CONFIRM_SUFFIX = "_INTRO_CONFIRM";

		// Use this for initialization
		IEnumerator Start()
		{
			// Everything below needs the data manager, so without it the code loads build index 0
			// and stops.
			if (!PlayerDataManager.IsInstanceExists)
			{
				SceneManager.LoadScene(0);
				yield break;
			}

			isGameStart = false;
			paused = true;

			// The second argument is the value used when nothing is stored yet, so the level
			// starts at 1 and the other prefs at 0.
			gameLevelPref = PlayerDataManager.instance.GetUserPref(GAME_LEVEL, 1f);
			counterPref = PlayerDataManager.instance.GetUserPref(gameName + COUNTER_SUFFIX, 0f);
			scorePref = PlayerDataManager.instance.GetUserPref(gameName + SCORE_SUFFIX, 0f);
			showIntroPref = PlayerDataManager.instance.GetUserPref(gameName + INTRO_SKIP_SUFFIX, 0f);

			bestScore = scorePref.value;
			if (bestScoreText != null)
			{
				bestScoreText.text = string.Format(scoreFormat, scorePref.value);
			}

			historyScorePref = PlayerDataManager.instance.GetUserPref(gameName + HISTORY_SCORE_SUFFIX, 0f);

			introCanvas.gameObject.SetActive(false);
			gameCanvas.gameObject.SetActive(false);
			pauseCanvas.gameObject.SetActive(false);

			winningCanvas.SetActive(false);
			losingCanvas.SetActive(false);

			// Polls once per frame until either event has a handler, so GameInit is not raised
			// with no listeners. Only GameInit fires here; GameStart comes later from GameStarted.
			while (GameInit == null && GameStart == null)
			{
				yield return new WaitForEndOfFrame();
			}

			if (GameInit != null)
			{
				GameInit();
			}
		}

		void OnEnable()
		{
			SceneLoadManager.SceneLoaded += OnSceneLoaded;
		}

		void OnDisable()
		{
			SceneLoadManager.SceneLoaded -= OnSceneLoaded;
		}

		// Update is called once per frame
		void Update()
		{
			if (!paused)
			{
				timeElapsed += Time.deltaTime;
			}
		}

		/// <summary>
		/// Subscribed in OnEnable, so this runs each time SceneLoadManager raises SceneLoaded.
		/// </summary>
		void OnSceneLoaded()
		{
			if (CanShowIntro())
			{
				if (introSkipButton != null)
				{
					// Kept off until the tips dialog is dismissed. On the autoFadeOut path nothing
					// here turns it back on.
					introSkipButton.interactable = false;
				}

				introCanvas.FadeIn(0.1f, () =>
				{
					if (autoFadeOut)
					{
						introCanvas.FadeOut(2f, () =>
						{
							GameStarted();
						}, true);
					}
					else
					{
						// Invoke finds the method by its name string, so renaming ShowIntroTips
						// would stop this call from reaching it.
						Invoke("ShowIntroTips", 2f);
					}
				});
			}
			else
			{
				GameStarted();
			}
		}

		bool CanShowIntro()
		{
			if (!showIntro)
			{
				return false;
			}

			// The pref is 1 only after SkipIntro has written it.
			if (oneTimeIntro && showIntroPref.value == 1)
			{
				return false;
			}
			return true;
		}

		void ShowIntroTips()
		{
			// Without a TipsManager no dialog appears and the skip button stays non-interactable.
			if (TipsManager.IsInstanceExists)
			{
				var tipsConfig = new TipsConfig();
				tipsConfig.tips = LocalizationManager.instance.GetLocalizedValue(gameName + INTRO_TIPS_SUFFIX);
				tipsConfig.confirm = LocalizationManager.instance.GetLocalizedValue(gameName + INTRO_CONFIRM_SUFFIX);
				tipsConfig.showCancelButton = false;
				TipsManager.instance.ShowTips(tipsConfig, success =>
				{
					if (introSkipButton != null)
					{
						introSkipButton.interactable = true;
					}
				});
			}
		}

		/// <summary>
		/// Adds to the running total rather than replacing it. From 0, Score(5) twice gives 10.
		/// </summary>
		public void Score(float score)
		{
			gameScore += score;
			if (scoreBoard != null)
			{
				scoreBoard.UpdateScore(gameScore);
			}
		}

		/// <summary>
		/// Sets isGameOver, pauses (which raises GamePause), fades the game canvas out and adds one
		/// to the play counter. A win raises the level by one and stores the score for the next
		/// round. The best score changes only when beaten strictly: with a best of 40, a score of
		/// 40 is not a new record.
		/// </summary>
		public void GameOver(bool win)
		{
			isGameOver = true;
			SetPause();

			gameCanvas.FadeOut(0.2f, null, true);

			counterPref.value += 1;

			if (ServicesManager.IsInstanceExists)
			{
				ServicesManager.instance.LogEvent(gameName, "timeElapsed", timeElapsed);
				ServicesManager.instance.LogEvent(gameName, "gameScore", gameScore);
			}

			if (AdsManager.IsInstanceExists)
			{
				AdsManager.instance.ShowBannerAd();
			}

			if (win)
			{
				gameLevelPref.value += 1;

				if (showBannerWhenWinning && AdsManager.IsInstanceExists)
				{
					AdsManager.instance.ShowBannerAd();
				}

				// Lets the next round resume from this score when inheritHistory is on.
				historyScorePref.value = gameScore;
				bool isNewRecord = bestScore < gameScore;
				if (isNewRecord)
				{
					bestScore = gameScore;
					scorePref.value = gameScore;
				}

				if (GameWin != null)
				{
					GameWin();
				}

				if (nativeAdReserveObject != null)
				{
					nativeAdReserveObject.SetActive(false);
				}

				if (winningScoreText != null)
				{
					winningScoreText.text = string.Format(scoreFormat, gameScore);
				}

				if (winningBestScoreText != null)
				{
					winningBestScoreText.text = string.Format(scoreFormat, bestScore);
				}

				if (newRecordObject != null)
				{
					newRecordObject.SetActive(isNewRecord);
				}

				if (AudioPlayer.IsInstanceExists)
				{
					AudioPlayer.instance.PlaySFX(winningClip, 1f);
				}

				winningCanvas.SetActive(true);
			}
			else
			{
				if (showBannerWhenLosing && AdsManager.IsInstanceExists)
				{
					AdsManager.instance.ShowBannerAd();
				}

				// A loss clears the carried-over score.
				historyScorePref.value = 0;
				if (bestScore < gameScore)
				{
					bestScore = gameScore;
					scorePref.value = gameScore;
				}

				if (losingScoreText != null)
				{
					losingScoreText.text = string.Format(scoreFormat, gameScore);
				}

				if (losingBestScoreText != null)
				{
					losingBestScoreText.text = string.Format(scoreFormat, bestScore);
				}

				if (AudioPlayer.IsInstanceExists)
				{
					AudioPlayer.instance.PlaySFX(losingClip, 1f);
				}

				losingCanvas.SetActive(true);
			}

			// A single save after all pref changes on either branch.
			PlayerDataManager.instance.SaveData();
		}

		/// <summary>
		/// Stores the skip flag, so with oneTimeIntro on CanShowIntro returns false from now on,
		/// and then starts the game.
		/// </summary>
		public void SkipIntro()
		{
			if (showIntroPref != null)
			{
				showIntroPref.value = 1;
				PlayerDataManager.instance.SaveData();
			}
			StartGame();
		}

		public void StartGame()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(1f);
			}

			// GameStarted runs only after the intro has finished fading out.
			introCanvas.FadeOut(0.5f, () =>
			{
				GameStarted();
			}, true);
		}

		public void PauseGame()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(1f);
			}

			pauseCanvas.FadeIn(0.1f, null);

			SetPause();
		}

		public void ResumeGame()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(0.7f);
			}

			pauseCanvas.FadeOut(0.25f, null, true);

			SetResume();
		}

		/// <summary>
		/// Only sets the flag and raises the event; showing the pause canvas is left to PauseGame.
		/// </summary>
		public void SetPause()
		{
			paused = true;
			if (GamePause != null)
			{
				GamePause();
			}
		}

		public void SetResume()
		{
			paused = false;
			if (GameResume != null)
			{
				GameResume();
			}
		}

		public void LeaveGame()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(0.7f);
			}
			if (SceneLoadManager.IsInstanceExists)
			{
				// The third argument is picked at random, true or false with equal odds.
				SceneLoadManager.instance.LoadSceneById(0, false, UnityEngine.Random.Range(0, 2) == 0);
			}
		}

		public void MoreGame()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(1f);
			}
			if (ServicesManager.IsInstanceExists)
			{
				ServicesManager.instance.OpenURL("http://www.studio.example");
			}
		}

		public void RestartGame()
		{
			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlaySFX(1f);
			}
			if (SceneLoadManager.IsInstanceExists)
			{
				SceneLoadManager.instance.LoadSceneById(SceneManager.GetActiveScene().buildIndex, false, UnityEngine.Random.Range(0, 2) == 0);
			}
		}

		/// <summary>
		/// Resets the round state. The starting score goes through Score so the scoreboard shows
		/// it. GameStart is raised only after the game canvas finishes fading in.
		/// </summary>
		void GameStarted()
		{
			isGameStart = true;
			isGameOver = false;

			paused = false;

			timeElapsed = 0;
			gameScore = 0;

			if (inheritHistory)
			{
				Score(historyScorePref.value);
			}
			else
			{
				Score(0);
			}

			if (gameLevelText != null)
			{
				// The localized text is a format string that receives the level as {0}.
				gameLevelText.text = string.Format(LocalizationManager.instance.GetLocalizedValue(gameName + LOCALIZATION_GAME_LEVEL_SUFFIX), gameLevel);
			}

			gameCanvas.FadeIn(0.2f, () =>
			{
				if (GameStart != null)
				{
					GameStart();
				}
			});
		}
	}
}
