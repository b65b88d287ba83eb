/*
 * Flies the player's ship forward every fixed step and rolls it around z by horizontal mouse drag,
 * measured from where the press began. It also drives the shield presentation: GameManager calls
 * ShieldUp, ShieldHit and ShieldDown, which play a clip and forward to the child ForceShield.
 * ShieldUp and ShieldDown also set the target trail alpha and flare brightness that FixedUpdate
 * eases toward. Nothing moves while the game UI is missing or paused.
 */
using TeltaNix.UI;
using UnityEngine;

namespace TeltaNix.TheStarsII
{
    public class Spaceship : MonoBehaviour
    {
        public Transform messagePoint;
        public Transform comboPoint;

        public float initSpeed = 300f;
        /// <summary>
        /// Energy gained per pass, multiplied by the pass rating in GameManager.
        /// </summary>
        public float generateRate = 100f;
        /// <summary>
        /// Energy drained per second while the shield is up.
        /// </summary>
        public float consumeRate = 100f;
        /// <summary>
        /// Energy lost per asteroid hit while shielded.
        /// </summary>
        public float shieldStrength = 0.5f;

        /// <summary>
        /// x is used while the shield is down and y while it is up; trailAlpha follows the same
        /// rule.
        /// </summary>
        public Vector2 flareBrightness = new Vector2(0.2f, 1f);
        public Vector2 trailAlpha = new Vector2(0.04f, 0.4f);
        public float dampTime = 0.2f;

        public LensFlare[] flares;
        public TrailRenderer trailRenderer;

        public AudioClip shieldUpClip;
        public AudioClip shieldHitClip;
        public AudioClip shieldDownClip;

        ForceShield forceShield;
        AudioSource audioSource;
        Vector3 initMousePosition;
        float initRotation;
        float targetBrightness;
        float targetAlpha;
        float brightnessVelocity;
        float alphaVelocity;

        void Awake()
        {
            forceShield = GetComponentInChildren<ForceShield>();
            audioSource = GetComponent<AudioSource>();

            targetBrightness = flareBrightness.x;
            targetAlpha = trailAlpha.x;
        }

        void Update()
        {
            // A press can come in a frame that runs no fixed step.
            if (Input.GetMouseButtonDown(0))
            {
                initRotation = transform.rotation.eulerAngles.z;
                initMousePosition = Input.mousePosition;
            }
        }

        void FixedUpdate()
        {
            if(!GameUIController.IsInstanceExists || GameUIController.instance.paused)
            {
                return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                initRotation = transform.rotation.eulerAngles.z;
                initMousePosition = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                // A drag across the full screen width rolls the ship 480 degrees, so half the
                // width gives 240. The roll is measured from the angle captured at the press, not
                // from the previous step.
                float delta = (Input.mousePosition.x - initMousePosition.x) / Screen.width * 480f;
                transform.rotation = Quaternion.Euler(0f, 0f, initRotation + delta);
            }

            // Distance per step is fixedDeltaTime × initSpeed × (fixedDeltaTime × 10 + 2). At 0.02
            // s and speed 300 that is 0.02 × 300 × 2.2 = 13.2 units.
            transform.Translate(Vector3.forward * Time.fixedDeltaTime * initSpeed * (Time.fixedDeltaTime * 10 + 2));

            // Trail alpha eases toward targetAlpha over about dampTime while the color channels
            // are kept.
            var color = trailRenderer.material.GetColor("_TintColor");
            var alpha = Mathf.SmoothDamp(color.a, targetAlpha, ref alphaVelocity, dampTime);
            trailRenderer.material.SetColor("_TintColor", new Color(color.r, color.g, color.b, alpha));

            if(flares.Length > 0)
            {
                // The first flare's brightness serves as the current value for damping, and every
                // flare is then set to the result.
                var brightness = Mathf.SmoothDamp(flares[0].brightness, targetBrightness, ref brightnessVelocity, dampTime);

                foreach(var flare in flares)
                {
                    flare.brightness = brightness;
                }
            }
        }

        public void ShieldUp()
        {
            if(audioSource != null)
            {
                audioSource.clip = shieldUpClip;
                audioSource.pitch = 1;
                audioSource.Play();
            }

            if(forceShield != null)
            {
                forceShield.ShieldUp();
            }

            targetBrightness = flareBrightness.y;
            targetAlpha = trailAlpha.y;
        }

        public void ShieldHit()
        {
            if (audioSource != null)
            {
                audioSource.clip = shieldHitClip;
                // A random lower pitch varies repeated hit sounds; ShieldUp and ShieldDown set
                // pitch back to 1.
                audioSource.pitch = Random.Range(0.6f, 1f);
                audioSource.Play();
            }

            if (forceShield != null)
            {
                forceShield.ShieldHit();
            }
        }

        public void ShieldDown()
        {
            if (audioSource != null)
            {
                audioSource.clip = shieldDownClip;
                audioSource.pitch = 1;
                audioSource.Play();
            }

            if (forceShield != null)
            {
                forceShield.ShieldDown();
            }

            targetBrightness = flareBrightness.x;
            targetAlpha = trailAlpha.x;
        }
    }
}
