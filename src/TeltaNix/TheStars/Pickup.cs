using UnityEngine;

namespace TeltaNix.TheStars
{
    /// <summary>
    /// Pickup to gather gems
    /// </summary>
    public class Pickup : MonoBehaviour
    {
        /// <summary>
        /// Pickup type.
        /// </summary>
        public PickupType pickupType;
        
        private GameObject player;

        private Vector3 moveVelocity;
        private bool picked;
        /// <summary>
        /// A indicator that count how long it is :)
        /// </summary>
        private int counter;

        private void Update()
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * 30.0f);

            if (!picked)
            {
                return;
            }

            // Move to player
            LazyLoadPlayer();

            if (player == null)
                return;

            counter++;
            transform.position = Vector3.Lerp(transform.position, player.transform.position, Time.deltaTime * counter * 2);

            if ((transform.position - player.transform.position).magnitude < 0.2f)
            {
                // Discard myself, then hand the pickup to the game
                Destroy(gameObject);
                GameManager.instance.Pickup(this);
            }
        }

        /// <summary>
        /// A shortcut to Player object without serialization
        /// </summary>
        private void LazyLoadPlayer()
        {
            if (player != null)
                return;

            player = GameObject.FindGameObjectWithTag("Player");
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                picked = true;
            }
        }

        public void SetRadius(float radius)
        {
            SphereCollider collider = GetComponent<SphereCollider>();
            if (collider != null)
                collider.radius = radius;
        }
    }
}
