/*
 * Lays out waypoints along local z at index × spawnDistance and keeps at most maxInScene of them
 * alive. GameInit spawns the first maxInScene. After that, Update adds one waypoint per frame
 * whenever a Waypoint's RemoveWaypoint call has freed a slot, until currentIndex reaches count. It
 * then places a single terminal six spacings past the last index. Later waypoints spin faster and
 * can hold more asteroids.
 */
using TeltaNix.UI;
using UnityEngine;

namespace TeltaNix.TheStarsII
{
    public class Route : MonoBehaviour
    {
        public Waypoint waypointPrefab;
        public Terminal terminalPrefab;

        public int count = 100;
        public int maxInScene = 5;
        public float spawnDistance = 200f;
        public float minRotateSpeed = 30f;
        public float maxRotateSpeed = 100f;

        float zPosition;
        /// <summary>
        /// Number of live waypoints, raised by SpawnWaypoint and lowered by RemoveWaypoint.
        /// </summary>
        int currentCount;
        bool terminalSpawned;

        public int currentIndex { get; private set; }

        void Start()
        {
            zPosition = transform.position.z;
            currentCount = 0;
        }

        void OnEnable()
        {
            GameUIController.GameInit += OnGameStart;
        }

        void OnDisable()
        {
            GameUIController.GameInit -= OnGameStart;
        }

        void Update()
        {
            if (GameUIController.instance.paused)
            {
                return;
            }

            if(currentCount < maxInScene && currentIndex < count)
            {
                SpawnWaypoint(currentIndex + 1);
            }
            else if(!terminalSpawned && currentIndex >= count)
            {
                terminalSpawned = true;
                var terminal = Instantiate(terminalPrefab, transform);
                if(terminal != null)
                {
                    // The terminal sits at (count + 6) × spawnDistance; count 20 with spacing 200
                    // puts it at z = 5200.
                    terminal.transform.localPosition = new Vector3(0, 0, (count + 6) * spawnDistance);
                }
            }
        }

        void OnGameStart()
        {
            for(int i = 0; i < maxInScene; i++)
            {
                SpawnWaypoint(i);
            }
        }

        void SpawnWaypoint(int index)
        {
            var waypoint = Instantiate(waypointPrefab, transform);
            if(waypoint != null)
            {
                // Progress t = index / count drives both difficulty values. With defaults, index
                // 50 of 100 gives rotate speed 65 and maxCount (int)5.5 = 5.
                float rotateSpeed = Mathf.Lerp(minRotateSpeed, maxRotateSpeed, (float)index / count);
                int maxCount = (int)Mathf.Lerp(4, 7, (float)index / count);

                waypoint.transform.localPosition = new Vector3(0, 0, index * spawnDistance);
                // Integer Random.Range excludes its max, so a waypoint gets 2–3 asteroids at the
                // start and up to 2–6 at the end. Spin direction is random either way.
                waypoint.Setup(count: Random.Range(2, maxCount), rotateSpeed: Random.Range(-rotateSpeed, rotateSpeed), selfRotateSpeed: 0f);
            }

            // currentIndex is the last spawned index. Update continues the sequence from it, and
            // GameManager shows progress with it.
            currentIndex = index;
            currentCount++;
        }

        public void RemoveWaypoint()
        {
            currentCount--;
        }
    }
}
