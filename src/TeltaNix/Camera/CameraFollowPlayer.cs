using UnityEngine;

namespace TeltaNix.Camera
{
    /// <summary>
    /// Eases the camera after the player, keeping the offset it had when the player was found.
    /// </summary>
    public class CameraFollowPlayer : MonoBehaviour
    {
        public float dampTime = 0.2f;

        protected GameObject player;

        private Vector3 offset;
        private Vector3 velocity;

        protected void Update()
        {
            if (player == null)
            {
                LazyLoadPlayer();

                if (player == null)
                    return;

                offset = transform.position - player.transform.position;
            }

            transform.position = Vector3.SmoothDamp(transform.position, player.transform.position + offset, ref velocity, dampTime);
        }

        /// <summary>
        /// A shortcut to Player object without serialization
        /// </summary>
        protected virtual void LazyLoadPlayer()
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
    }
}
