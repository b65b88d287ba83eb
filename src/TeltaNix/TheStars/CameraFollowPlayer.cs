/*
 * Lazily finds the Player-tagged object and scales the inherited follow damping to its speed.
 * dampTime is 0.5 / moveSpeed clamped to 0–0.5, so moveSpeed 2 gives 0.25 and any speed at or
 * below 1 gives 0.5.
 */
using UnityEngine;

namespace TeltaNix.TheStars
{
    public class CameraFollowPlayer : TeltaNix.Camera.CameraFollowPlayer
    {
        protected override void LazyLoadPlayer()
        {
            if (player != null)
                return;

            player = GameObject.FindGameObjectWithTag("Player");

            if (player != null)
            {
                var controller = player.GetComponent<PlayerController>();

                if (controller != null)
                {
                    dampTime = Mathf.Clamp(0.5f / controller.moveSpeed, 0f, 0.5f);
                }
            }
        }
    }
}
