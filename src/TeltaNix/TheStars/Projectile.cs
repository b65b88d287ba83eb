using TeltaNix.Audio;
using UnityEngine;

namespace TeltaNix.TheStars
{
    /// <summary>
    /// Projectile Behaviour. This object attached to Projectile prefab.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(SphereCollider))]
    public class Projectile : MonoBehaviour {

        /// <summary>
        /// The damage per projectile.
        /// </summary>
        public float damage = 1.0f;
        public float step = 0.5f;

        public ParticleSystem muzzleParticle; // To be enabled on projectile spawn
        public ParticleSystem impactPrefab; // To be instantiate and destroyed on projectile collides

        public AudioClip fireClip;
        public AudioClip impactClip;

        /// <summary>
        /// The life time.
        /// </summary>
        public float lifeTime = 3.0f;
        /// <summary>
        /// The speed.
        /// </summary>
        public float speed = 5.0f;

        /// <summary>
        /// Setup the specified level of projectile.
        /// </summary>
        /// <param name="level">Level.</param>
        public virtual void Setup(int level)
        {
            // Enable particle
            if (muzzleParticle != null)
            {
                ParticleSystem instance = Instantiate(muzzleParticle, transform.position, transform.rotation);
                if (instance != null)
                {
                    instance.transform.parent = null;
                    Destroy(instance.gameObject, instance.main.duration);
                }
            }

            // This fix collision not work in some versions of Unity.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Bullet"));
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Pickup"), LayerMask.NameToLayer("Bullet"));

            // Launch through
            Rigidbody rigidbody = GetComponent<Rigidbody>();
            rigidbody.AddForce(transform.forward * speed);

            PlaySFX(fireClip);

            damage += Mathf.Clamp((level - 1) * step, 0, float.MaxValue);

            // Self destroy after lifetime
            Destroy(gameObject, lifeTime);
        }

        /// <summary>
        /// When the projectile hit asteroids
        /// </summary>
        /// <param name="collision"></param>
        private void OnCollisionEnter(Collision collision)
        {
            // Stop projeectile collision
            GetComponent<Collider>().enabled = false;

            if (collision.contacts.Length > 0 && impactPrefab != null)
            {
                ContactPoint contact = collision.contacts[0];

                // Spawn impact particle and destroyed after some delay.
                ParticleSystem instance = Instantiate(impactPrefab, contact.point, Quaternion.FromToRotation(Vector3.up, contact.normal));
                if (instance != null)
                {
                    Destroy(instance.gameObject, instance.main.duration);
                }

                PlaySFX(impactClip);
            }

            // Enable damage
            Health health = collision.gameObject.GetComponent<Health>();

            if (health != null)
            {
                health.Damage(damage);
            }

            // Stop particle system
            ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                ParticleSystem.EmissionModule emission = particle.emission;
                emission.enabled = false;
            }
        }

        /// <summary>
        /// Play fire
        /// </summary>
        /// <param name="clip"></param>
        private void PlaySFX(AudioClip clip)
        {
            if (AudioPlayer.IsInstanceExists)
            {
                AudioPlayer.instance.PlaySFX(clip, Random.Range(0.5f, 1.0f), Random.Range(0.5f, 1.5f));
            }
        }
    }
}
