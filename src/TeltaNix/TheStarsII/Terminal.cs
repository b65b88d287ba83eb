/*
 * Finish-line trigger: when the player's ship enters it, GameManager ends the round as a win.
 */
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.TheStarsII
{
    public class Terminal : MonoBehaviour
    {
        private void OnTriggerEnter(Collider collider)
        {
            if (collider.gameObject.CompareTag("PlayerShip"))
            {
                GameManager.instance.ReachTerminal();
            }
        }
    }
}
