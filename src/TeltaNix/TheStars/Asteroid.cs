/*
 * A destructible, spinning asteroid built on Health. Start gives it a random size and spin,
 * schedules a HUD refresh and, when launch is set, a throw at the player. Damage passes the hit to
 * the base class. Once hitPoint is zero or below, it breaks the asteroid into fragments, emits a
 * debris burst and notifies the Zone; otherwise it briefly flashes the mesh red. One debris
 * particle system is shared by every asteroid through a static field.
 */
using TeltaNix.UI;
using TeltaNix.Utils;
using System.Collections;
using UnityEngine;

namespace TeltaNix.TheStars
{
    [RequireComponent(typeof(Rigidbody))]
    public class Asteroid : Health
    {
        public bool randomSize;
        public GameObject fragments;
        public float rotateFactor = 5f;
        public Vector2 scale = new Vector2(0.5f, 0.8f);

        [Header("Launchable")]
        public bool launch;
        public float targetDistance = 0.5f;

        /// <summary>
        /// Shared by all asteroids: the first Start that finds the object fills it and later ones
        /// skip the search. If no such object exists, it stays null and no debris is emitted.
        /// </summary>
        private static ParticleSystem debrisParticleSystem;
        bl_Hud hud;

        private void Start()
        {
            if(debrisParticleSystem == null)
            {
                var obj = GameObject.Find("Debris PS");
                if(obj != null)
                {
                    debrisParticleSystem = obj.GetComponent<ParticleSystem>();
                }
            }

            if (randomSize)
            {
                // Uniform scale picked between scale.x and scale.y, 0.5–0.8 with the defaults.
                transform.localScale = Vector3.one * Random.Range(scale.x, scale.y);
            }

            hud = GetComponent<bl_Hud>();

            // Random spin axis with a speed factor between 1 and rotateFactor. insideUnitSphere
            // can be shorter than 1, so the actual spin may be slower.
            GetComponent<Rigidbody>().angularVelocity = Random.insideUnitSphere * Random.Range(1f, rotateFactor);
            // Invoke takes method names as strings, so renaming UpdateHud or Launch silently
            // breaks these delayed calls.
            Invoke("UpdateHud", 2f);

            if (launch)
            {
                Invoke("Launch", 3f);
            }
        }

        public override void Damage(float damage)
        {
            base.Damage(damage);

            if(hitPoint <= 0)
            {
                // 15 particles when the asteroid vanishes whole, 8 when fragments are spawned.
                int emitCount = 15;

                if(fragments != null)
                {
                    var go = Instantiate(fragments, transform.position, Quaternion.identity);
                    if(go != null)
                    {
                        var asteroids = go.GetComponentsInChildren<Asteroid>();
                        foreach (var asteroid in asteroids)
                        {
                            // Fragments take the parent's current scale, so a random-sized
                            // asteroid breaks into pieces of that same scale.
                            asteroid.transform.localScale = transform.localScale;
                            // Random horizontal kick: a point in the unit circle times 10, mapped
                            // onto the XZ plane, so the impulse is at most 10 and has no y part.
                            var temp = Random.insideUnitCircle * 10;
                            asteroid.GetComponent<Rigidbody>().AddForceAtPosition(new Vector3(temp.x, 0, temp.y), transform.position, ForceMode.Impulse);
                        }
                    }

                    emitCount = 8;
                }

                if(debrisParticleSystem != null)
                {
                    debrisParticleSystem.transform.position = transform.position;
                    debrisParticleSystem.Emit(emitCount);
                }

                // Tells the enclosing Zone, if there is one, that an asteroid was destroyed.
                Zone zone = GetComponentInParent<Zone>();
                if(zone != null)
                {
                    zone.OnAsteriodDestroy();
                }
            }
            else
            {
                // Still alive, so only flash red.
                StartCoroutine(FlashRenderer(GetComponent<MeshRenderer>()));
            }
        }

        void UpdateHud()
        {
            // Launched asteroids keep their marker hidden. Others follow the radar setting as it
            // stands at this single delayed call.
            if (!launch && hud != null)
            {
                if (!GameManager.instance.radarEnabled)
                {
                    hud.Hide();
                }
                else
                {
                    hud.Show();
                }
            }
        }

        void Launch()
        {
            var target = GameObject.FindGameObjectWithTag("Player");
            if(target == null)
            {
                return;
            }

            // The aim point is a random spot within targetDistance of the player on the XZ plane,
            // so launches spread around the player.
            var target2d = Random.insideUnitCircle * targetDistance;
            var targetPosition = new Vector3(target2d.x, 0, target2d.y) + target.transform.position;
            var rigibody = GetComponent<Rigidbody>();
            if(rigibody != null)
            {
                // Speed is the player's moveSpeed times 1–2.5; moveSpeed 4 gives 4–10 units per
                // second toward the aim point.
                rigibody.velocity = (targetPosition - transform.position).normalized * target.GetComponent<PlayerController>().moveSpeed * Random.Range(1f, 2.5f);
            }

            bl_Hud hud = GetComponent<bl_Hud>();
            if(hud != null)
            {
                hud.Hide();
            }
        }

        private IEnumerator FlashRenderer(Renderer flashObject)
        {
            if (flashObject == null)
            {
                yield break;
            }

            Color defaultColor = flashObject.material.color;
            flashObject.material.color = Color.red;

            // Waits about two frames at the current frame rate before restoring the original
            // color.
            yield return new WaitForSeconds(Time.deltaTime * 2);

            flashObject.material.color = defaultColor;
        }
    }
}
