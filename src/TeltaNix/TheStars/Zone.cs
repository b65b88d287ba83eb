/*
 * One cell of the zone grid under a ZoneManager. While the game runs and the player is outside it,
 * the zone spawns child asteroids until its count reaches GameManager.maxAsteriod. When the player
 * enters, the zone asks the manager to re-arrange the grid. Asteroid destruction must call
 * OnAsteriodDestroy to free a slot.
 */
using TeltaNix.UI;
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.TheStars
{
    /// <summary>
    /// Control children asteriod spawn rate.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class Zone : MonoBehaviour
    {
        private ZoneManager manager;
        private int asteriodCount;
        private bool isPlayerInside;

        private void Awake()
        {
            // Without a ZoneManager in the parents, spawning and enter notifications are skipped.
            manager = GetComponentInParent<ZoneManager>();

            if (manager == null)
            {
                Debug.LogError("Can't find ZoneManager.");
            }
        }

        private void Update()
        {
            // Don't spawn when game hasn't been start yet.
            if (!GameUIController.IsInstanceExists || !GameUIController.instance.isGameStart)
                return;

            // Stop spawn when player inside...
            if (isPlayerInside)
            {
                return;
            }

            // Spawns at most one asteroid per frame; at levels 1 and 2 the cap is 0.
            if (asteriodCount < GameManager.instance.maxAsteriod)
            {
                SpawnAsteriod();
            }
        }

        /// <summary>
        /// Enters the zone.
        /// </summary>
        /// <param name="other">Other.</param>
        private void OnTriggerEnter(Collider other)
        {
            if (!other.gameObject.CompareTag("Player"))
                return;

            // Blocks spawning in the zone the player occupies. OnTriggerExit clears it, but only
            // entering notifies the manager.
            isPlayerInside = true;
            if (manager != null)
            {
                manager.EnterZone(this);
            }
        }

        /// <summary>
        /// Exits the zone.
        /// </summary>
        /// <param name="other">Other.</param>
        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                isPlayerInside = false;
            }
        }

        /// <summary>
        /// Raises the asteriod destroy event.
        /// </summary>
        public void OnAsteriodDestroy()
        {
            // This is the only place the count drops, so a missing call leaves the slot used.
            asteriodCount--;
        }

        #region Private

        /// <summary>
        /// Spawns the asteriod.
        /// </summary>
        private void SpawnAsteriod()
        {
            if (manager == null)
                return;

            // Parenting to the zone makes asteroids move with it when ZoneManager shifts zones.
            Health asteroid = Instantiate(manager.asteriods[Random.Range(0, manager.asteriods.Length)], transform);
            if (asteroid != null)
            {
                // gameLevel / 4 is integer division: level 3 gives 0 HP, so any positive hit
                // destroys it, and levels 4–7 give 1.
                asteroid.SetHealth(GameManager.instance.gameLevel / 4);

                // Random point within radius zoneSize / 2 of the zone centre, 10 units with the
                // default size.
                Vector2 offset = Random.insideUnitCircle * manager.zoneSize / 2;
                asteroid.transform.localPosition = new Vector3(offset.x, 0, offset.y);
                asteriodCount++;
            }
        }
        #endregion
    }
}
