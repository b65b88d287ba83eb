/*
 * Holds a ship root and a portal root and deactivates both in Start, so neither is visible when
 * the scene begins.
 */
using UnityEngine;

namespace TeltaNix.TheStars
{
    public class Preview : MonoBehaviour
    {
        public GameObject shipRoot;

        public GameObject portalRoot;
        
        #region MonoBehaviour
        // Use this for initialization
        private void Start()
        {
            shipRoot.SetActive(false);
            portalRoot.SetActive(false);
        }
        #endregion

        #region Preview Related

        public void ShowPreview()
        {

        }
        #endregion
    }
}
