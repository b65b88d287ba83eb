using System;
using System.IO;
using System.Linq;
using TeltaNix.GameSave;
using TeltaNix.Host;
using TeltaNix.UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TeltaNix.Tests
{
    /// <summary>
    /// Plays a game through the host with a temporary save folder and a fixed random seed, and
    /// keeps what it prints.
    /// </summary>
    public abstract class Play : IDisposable
    {
        readonly string saves = Directory.CreateTempSubdirectory().FullName;
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();

        protected Play()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saves);
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Engine.Reset();
            Console.SetOut(console);
            Directory.Delete(saves, true);
        }

        /// <summary>
        /// Starts the game with these saved preferences and the seed, and waits for the menu.
        /// </summary>
        protected string Start(string game, int seed = 1, params (string key, float value)[] prefs)
        {
            foreach (var (key, value) in prefs)
            {
                PlayerPrefs.SetFloat(key, value);
            }
            PlayerPrefs.Save();
            UnityEngine.Random.InitState(seed);
            Assert.True(Game.Start(game));
            return Run("wait 3");
        }

        /// <summary>
        /// Runs the commands and gives what they printed.
        /// </summary>
        protected string Run(params string[] commands)
        {
            int from = output.GetStringBuilder().Length;
            foreach (var command in commands)
            {
                Game.Command(command);
            }
            return output.ToString().Substring(from);
        }

        /// <summary>
        /// From the menu through the loading screen to the game just started, with the intro skipped.
        /// </summary>
        protected void ToGame(string startGame = "MainUIController.StartGame", float animation = 0)
        {
            // The game scene's pause, winning and losing canvases stay unseen while it loads.
            Assert.DoesNotContain("PAUSED", Run("click " + startGame, "wait " + animation));
            Run("wait 5.6");
            if (!GameUIController.instance.isGameStart)
            {
                Run("wait 2.3", "click TipsManager.Confirm", "click GameUIController.SkipIntro", "wait 0.6");
            }
            Assert.True(GameUIController.instance.isGameStart);
        }

        protected static float Pref(string key) => PlayerDataManager.instance.GetUserPref(key, -1).value;

        protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();

        protected static string Shown(string name) => GameObject.Find(name)?.GetComponent<UnityEngine.UI.Text>().text;
    }
}
