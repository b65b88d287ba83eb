using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Camera
{
    /// <summary>
    /// Shakes the camera it sits on, then puts it back at rest.
    /// </summary>
    public class ScreenShakeController : Singleton<ScreenShakeController>
    {
        private Vector3 restPosition;
        private float strength;
        private float timeLeft;

        private void Update()
        {
            if (timeLeft <= 0)
                return;

            timeLeft -= Time.deltaTime;
            transform.localPosition = timeLeft > 0 ? restPosition + Random.insideUnitSphere * strength : restPosition;
        }

        /// <summary>
        /// Shakes by strength for duration seconds; a shake still running is restarted.
        /// </summary>
        /// <param name="position">Where the hit was; the shake does not depend on it.</param>
        public void DoShake(Vector3 position, float strength, float duration)
        {
            if (timeLeft <= 0)
            {
                restPosition = transform.localPosition;
            }

            this.strength = strength;
            timeLeft = duration;
        }
    }
}
