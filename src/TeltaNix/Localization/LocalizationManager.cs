/*
 * On Awake, loads the TextAsset named Localization from Resources and stores each key and text
 * line in a dictionary that GetLocalizedValue reads.
 */
using System.Collections.Generic;
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Localization
{
    /// <summary>
    /// Gives the texts of Resources/Localization.txt, one KEY=text a line.
    /// </summary>
    public class LocalizationManager : Singleton<LocalizationManager>
    {
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);

            foreach (string line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
            {
                int index = line.IndexOf('=');
                // Lines with no '=' or a leading '=' are skipped, and only the first '=' splits,
                // so A=b=c gives key A and text b=c.
                if (index > 0)
                {
                    // A repeated key keeps the text of its last line, and TrimEnd drops the
                    // carriage return left by Windows line endings.
                    texts[line.Substring(0, index)] = line.Substring(index + 1).TrimEnd('\r');
                }
            }
        }

        /// <summary>
        /// An unknown key gives the key back.
        /// </summary>
        public string GetLocalizedValue(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
