// Stand-in for the platform services: the browser, analytics and the splash screen.
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Bridge
{
    public class ServicesManager : Singleton<ServicesManager>
    {
        /// <summary>
        /// Whether this scene shows the privacy-policy button.
        /// </summary>
        public bool privacyPolicyEnabled;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        public bool PrivacyPolicyEnabled()
        {
            return privacyPolicyEnabled;
        }

        public void OpenURL(string url)
        {
            Application.OpenURL(url);
        }

        public void LogEvent(string category, string name, float value)
        {
            Debug.Log(string.Format("Analytics: {0} {1} {2:0.#}", category, name, value));
        }

        public void RemoveSlash()
        {
            Debug.Log("Services: splash removed");
        }
    }
}
