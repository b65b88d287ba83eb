/*
 * Flies and arms the player ship. Update reads input into a heading and fires on cooldown;
 * FixedUpdate turns toward that heading and moves forward at constant speed, or stops while
 * paused. Hitting an Enemy or Asteroid pauses the game, hides the ship, plays the explosion and
 * reports a loss after it; touching a Portal reports a win. GameManager calls PowerUp, and the
 * resulting weapon level goes to each projectile.
 */
using TeltaNix.Audio;
using TeltaNix.UI;
using TeltaNix.Utils;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace TeltaNix.TheStars
{
    [RequireComponent(typeof(Rigidbody))]
    public class PlayerController : MonoBehaviour {

        [Header("Movement")]
        public float moveSpeed = 5.0f;
        public float turnSpeed = 200.0f;

        [Header("Shooting")]
        public int maxWeaponLevel = 3;
        /// <summary>
        /// The time in seconds to next fire.
        /// </summary>
        public float fireInterval = 1.0f;

        public GameObject mainMesh;
        public ParticleSystem trailParticle;
        public ParticleSystem explosionParticle;
        public AudioClip explosionClip;
        public Transform muzzle;
        public Projectile missilePrefab;

        private Rigidbody playerRigidbody;

        /// <summary>
        /// The initial heading is +Z. The last non-zero input is kept, so the ship keeps flying
        /// when the stick is released.
        /// </summary>
        private Vector2 direction = new Vector2(0, 1);

        private int weaponLevel;

        private float fireTimer;

        #region MonoBehaviour

        private void Start()
        {
            playerRigidbody = GetComponent<Rigidbody>();
            weaponLevel = 0;
            fireTimer = 0.0f;
        }

        private void Update()
        {
            // Don't do anything when game pause
            if (GameUIController.instance.paused)
            {
                return;
            }

            // The cooldown only advances while unpaused; Fire resets it.
            fireTimer += Time.deltaTime;
            // No shots at level 1. With weapon level 0 more than fireInterval must pass (1.0 s by
            // default); any upgrade needs two thirds of it, about 0.667 s.
            if (CanFire())
            {
                Fire();
            }

            float horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
            float vertical = CrossPlatformInputManager.GetAxis("Vertical");

            // Zero input keeps the previous heading instead of snapping to an angle of 0.
            if (horizontal != 0 || vertical != 0)
            {
                direction = new Vector2(horizontal, vertical);
            }
        }

        private void FixedUpdate()
        {
            if (playerRigidbody == null)
                return;

            // Turning continues while paused, so the ship finishes rotating toward its last
            // heading even while its velocity is zeroed.
            Turn(direction.x, direction.y);

            if (GameUIController.instance.paused)
            {
                Stop();
            }
            else
            {
                Move();
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.CompareTag("Enemy") || collision.gameObject.CompareTag("Asteroid"))
            {
                GameUIController.instance.SetPause();

                if (AudioPlayer.IsInstanceExists)
                {
                    AudioPlayer.instance.PlaySFX(explosionClip);
                }

                mainMesh.SetActive(false);

                // Stop the trail
                if (trailParticle != null)
                {
                    ParticleSystem.EmissionModule trailEmission = trailParticle.emission;
                    trailEmission.enabled = false;
                }

                // Play explosion
                if (explosionParticle != null)
                {
                    explosionParticle.Play();
                }

                // The loss is reported after the explosion's duration, or at once without one. The
                // string must match the GameOver method name.
                Invoke("GameOver", explosionParticle != null ? explosionParticle.main.duration : 0f);
            }
            else if (collision.gameObject.CompareTag("Portal"))
            {
                if (GameUIController.IsInstanceExists)
                    GameUIController.instance.GameOver(true);
            }
        }

        private void GameOver()
        {
            GameUIController.instance.GameOver(false);
        }
        #endregion

        #region Gun related
        /// <summary>
        /// Pick up extra weapon module.
        /// </summary>
        public void PowerUp()
        {
            // Capped at maxWeaponLevel (3 by default). Further power-ups only play their sound.
            if (weaponLevel < maxWeaponLevel)
                weaponLevel++;
        }
        #endregion

        #region Private

        /// <summary>
        /// Move this instance. This method is called at FixedUpdate.
        /// </summary>
        private void Move()
        {
            // Velocity is overwritten every physics step along the facing, so any push from a
            // collision is undone on the next step.
            playerRigidbody.velocity = transform.forward * moveSpeed;
        }

        /// <summary>
        /// Stop the instance when paused
        /// </summary>
        private void Stop()
        {
            playerRigidbody.velocity = Vector3.zero;
        }

        /// <summary>
        /// Turn the specified h and v. Called by FixedUpdate.
        /// </summary>
        /// <param name="h">The x coordinate.</param>
        /// <param name="v">The y coordinate.</param>
        private void Turn(float h, float v)
        {
            // Maps input to a Y angle measured from +Z: (0,1) gives 0°, (1,0) gives 90°, and
            // (-1,0) gives 90 − 180 = −90°.
            float targetAngle = 90 - Mathf.Atan2(v, h) * Mathf.Rad2Deg;
            Quaternion ySpaceRotate = Quaternion.Euler(0, targetAngle, 0);
            // Caps rotation per physics step; at 200°/s with a 0.02 s step that is 4°.
            float turnSpeedLimited = turnSpeed * Time.fixedDeltaTime;

            playerRigidbody.rotation = Quaternion.RotateTowards(playerRigidbody.rotation, ySpaceRotate, turnSpeedLimited);
            // Copies the rotation to the transform so forward, used by Move and the muzzle,
            // updates right away.
            transform.rotation = playerRigidbody.rotation;
        }

        /// <summary>
        /// Determines whether this instance can fire.
        /// </summary>
        /// <returns>This weapon can fire or not.</returns>
        private bool CanFire()
        {
            // No Gun enabled
            if (!GameManager.instance.weaponEnabled)
                return false;

            // No upgraded weapons, use 100% cool down
            if (weaponLevel == 0)
                return fireTimer > fireInterval;

            // Upgraded weapon! Weapon upgraded! Use 66% cool down
            return fireTimer >= fireInterval * 2 / 3;
        }

        /// <summary>
        /// Fire the current weapon.
        /// </summary>
        private void Fire()
        {
            Projectile projectile = Instantiate(missilePrefab, muzzle.position, muzzle.rotation);

            if (projectile != null)
            {
                // Projectile.Setup adds (level − 1) × step damage, clamped at 0. Levels 0 and 1
                // therefore hit equally, and level 3 adds 1.0 with step 0.5.
                projectile.Setup(weaponLevel);
            }

            fireTimer = 0;
        }
        #endregion
    }
}
