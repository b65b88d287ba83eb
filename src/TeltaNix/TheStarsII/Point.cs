/*
 * Obstacle that takes a random size and spin and, on first contact with the player's ship,
 * disables its own collider and reports the hit to GameManager.
 */
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.TheStarsII
{
    public class Point : MonoBehaviour
    {
        public float mixScale = 25f;
        public float maxScale = 40f;

        Vector3 seed;

        void Start()
        {
            transform.localScale = Vector3.one * Random.Range(mixScale, maxScale);
            // Per-axis spin rates in degrees per second; integer Random.Range gives a factor from
            // −100 to 99.
            seed = Random.insideUnitSphere * Random.Range(-100, 100);
        }

        void Update()
        {
            // The angles grow linearly with time, so each axis turns steadily at its seed rate.
            transform.localRotation = Quaternion.Euler(seed * Time.time);
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (collider.gameObject.CompareTag("PlayerShip"))
            {
                GetComponent<Collider>().enabled = false;
                GameManager.instance.HitAsteroid();
            }
        }
    }
}
