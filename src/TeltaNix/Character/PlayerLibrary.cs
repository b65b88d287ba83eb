using TeltaNix.Utils;

namespace TeltaNix.Character
{
    /// <summary>
    /// Holds the ship the player has chosen, across scenes.
    /// </summary>
    public class PlayerLibrary : Singleton<PlayerLibrary>
    {
        public Player currentActive;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }
    }
}
