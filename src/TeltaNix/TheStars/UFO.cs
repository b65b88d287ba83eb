using UnityEngine;
using TeltaNix.Manager;
using TeltaNix.Utils;

namespace TeltaNix.TheStars
{
    [RequireComponent(typeof(Rigidbody))]
    public class UFO : Health
    {
        public GameObject mainMesh;
        public GameObject shieldMesh;
        public ParticleSystem trailParticle;
        public ParticleSystem explosionParticle;

        private float stayTime = 10.0f;
        private float moveTime = 10.0f;
        private float speed = 1.0f;

        private float stayTimer;
        private float moveTimer;
        private UFOState state;

        private bool isShieldActive;

        private void Start()
        {
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("UFO"), LayerMask.NameToLayer("Asteroid"));
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("UFO"), LayerMask.NameToLayer("Pickup"));

            // Delay for HUD spawn
            Invoke("UpdateHud", 0.1f);
        }

        private void Update()
        {
            if (state == UFOState.STAY)
            {
                stayTimer -= Time.deltaTime;
                if (stayTimer <= 0)
                {
                    Launch();
                }
            }
            else
            {
                moveTimer -= Time.deltaTime;
                if (moveTimer <= 0)
                {
                    Stay();
                }
            }
        }

        private void UpdateHud()
        {
            bl_Hud hud = GetComponent<bl_Hud>();

            if (hud != null)
            {
                if (!GameManager.instance.radarEnabled)
                    hud.Hide();
                else
                    hud.Show();
            }
        }

        /// <summary>
        /// Setups the UFO.
        /// </summary>
        /// <param name="hitPoint">Hit point.</param>
        /// <param name="stayTime">Stay time.</param>
        /// <param name="moveTime">Move time.</param>
        /// <param name="speed">Speed.</param>
        public void SetupUFO(float hitPoint, float stayTime, float moveTime, float speed)
        {
            if (mainMesh != null)
                mainMesh.SetActive(true);

            // Enable shield
            UpdateShield(true);
            
            this.hitPoint = hitPoint;

            this.stayTime = stayTime;
            this.moveTime = moveTime;
            this.speed = speed;

            // Start in Stay mode
            state = UFOState.STAY;
            stayTimer = stayTime;
            moveTimer = 0;
        }

        /// <summary>
        /// Damage to entity.
        /// </summary>
        /// <param name="damage">Damage.</param>
        public override void Damage(float damage)
        {
            // Check shield is active or not
            if (isShieldActive)
                return;

            // Damage if not
            hitPoint -= damage;

            if (hitPoint <= 0)
            {
                // Kill UFO
                mainMesh.SetActive(false);
                GetComponent<Collider>().enabled = false; // Reduce collision
                GetComponent<bl_Hud>().Hide();

                // Stop trail
                ParticleSystem.EmissionModule emission = trailParticle.emission;
                emission.enabled = false;

                // Drop item
                Drop();

                // Play explosion
                if (explosionParticle != null)
                {
                    explosionParticle.Play();

                    // Destroy self ufo after some delay
                    Destroy(gameObject, explosionParticle.main.duration);
                }
            }
        }

        #region Private
        /// <summary>
        /// Launch to random direction.
        /// </summary>
        private void Launch()
        {
            // Prepare random direction
            Vector2 moveDir = Random.insideUnitCircle.normalized;
            GetComponent<Rigidbody>().velocity = new Vector3(moveDir.x, 0, Mathf.Abs(moveDir.y)) * speed;

            // Disable shield
            UpdateShield(false);

            // Rock and Roll!
            state = UFOState.MOVE;
            moveTimer = moveTime;
        }

        /// <summary>
        /// Forcely stay, called on MOVE finished
        /// </summary>
        private void Stay()
        {
            // Stop UFO
            GetComponent<Rigidbody>().velocity = Vector3.zero;

            // Enable shield
            UpdateShield(true);
            
            // Stay
            state = UFOState.STAY;
            stayTimer = stayTime;
        }

        /// <summary>
        /// Enables the shield.
        /// </summary>
        private void UpdateShield(bool active)
        {
            if (shieldMesh != null)
            {
                shieldMesh.SetActive(active);
            }

            // Mark shield status
            isShieldActive = active;
        }
        #endregion
    }
}
