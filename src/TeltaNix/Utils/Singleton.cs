using UnityEngine;

namespace TeltaNix.Utils
{
    /// <summary>
    /// Keeps one live instance of T, reached through instance; a later copy destroys itself.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T instance { get; private set; }

        /// <summary>
        /// False once the instance is destroyed, as UnityEngine.Object's == sees it.
        /// </summary>
        public static bool IsInstanceExists { get { return instance != null; } }

        protected virtual void Awake()
        {
            if (IsInstanceExists)
            {
                Destroy(gameObject);
                return;
            }
            instance = this as T;
        }
    }
}
