using UnityEngine;

namespace TeltaNix.Character
{
    /// <summary>
    /// A ship the player can fly.
    /// </summary>
    [System.Serializable]
    public class Player
    {
        public GameObject playerPrefab;
    }
}
