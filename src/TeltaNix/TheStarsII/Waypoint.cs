/*
 * A ring of asteroids that grades how cleanly the player's ship passes through it. Route creates
 * it and calls Setup, which spaces the asteroids evenly around the ring and sets its spin. When
 * the ship enters the trigger, the pass is rated by its distance to the nearest asteroid and
 * reported to GameManager and Route. The waypoint then destroys itself after 3 seconds.
 */
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.TheStarsII
{
    public class Waypoint : MonoBehaviour
    {
        public LayerMask layerMask;
        public LayerMask layerMaskAsteroid;

        public Asteroid asteroidPrefab;

        public float zOffset = 10;

        Route routeController;
        float rotateSpeed;

        public void Setup(int count, float rotateSpeed, float selfRotateSpeed)
        {
            float initRotation = Random.Range(0, 180);
            for(int i = 0; i < count; i++)
            {
                var asteroid = Instantiate(asteroidPrefab, transform);
                if(asteroid != null)
                {
                    asteroid.transform.localPosition = Vector3.forward * zOffset;
                    // Asteroids are spread evenly from a random start angle; the integer term 360
                    // * i / count gives 0, 120 and 240 for count 3.
                    asteroid.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, initRotation + 360 * i / count));
                    asteroid.Setup(selfRotateSpeed);
                }
            }

            this.rotateSpeed = rotateSpeed;
        }

        void Start()
        {
            routeController = GetComponentInParent<Route>();
        }

        void Update()
        {
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * rotateSpeed), Space.Self);
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (collider.gameObject.CompareTag("PlayerShip"))
            {
                float distance = float.MaxValue;
                Transform targetPoint = null;

                Ray ray = new Ray(collider.transform.position, collider.transform.forward);
                // A ray along the ship's heading, up to 199 units on layerMask, finds where its
                // path meets the waypoint.
                if(Physics.Raycast(ray, out var hit, 199f, layerMask))
                {
                    var points = GetComponentsInChildren<Point>();
                    foreach(var point in points)
                    {
                        // Points sit zOffset ahead of that hit, so the hit is shifted forward by
                        // zOffset before picking the Point with the nearest center.
                        float temp = (hit.point + Vector3.forward * zOffset - point.transform.position).magnitude;
                        if(temp < distance)
                        {
                            distance = temp;
                            targetPoint = point.transform;
                        }
                    }
                }

                // targetPoint is set only when the first ray hit, so hit is valid here. A second
                // ray toward the nearest Point, on layerMaskAsteroid, measures to its surface
                // rather than its center.
                if(targetPoint != null && Physics.Raycast(new Ray(hit.point + Vector3.forward * zOffset, targetPoint.position - hit.point - Vector3.forward * zOffset), out var asteroidHit, 199f, layerMaskAsteroid))
                {
                    distance = (asteroidHit.point - hit.point - Vector3.forward * zOffset).magnitude;
                }

                // InverseLerp(90, 5, d) gives 1 for d of 5 or less, 0 for 90 or more and 0.5 at
                // 47.5. A missed first ray leaves distance at float.MaxValue, so the rate is 0.
                float rate = Mathf.InverseLerp(90, 5, distance);
                GameManager.instance.ReachWaypoint(targetPoint, rate);

                if (routeController != null)
                {
                    routeController.RemoveWaypoint();
                }

                // Turning the collider off grades the pass only once; the object lingers 3 seconds
                // before it is destroyed.
                GetComponent<Collider>().enabled = false;
                Destroy(gameObject, 3f);
            }
        }
    }
}
