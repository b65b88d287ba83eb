/*
 * Rolls the light around its local z axis to a random angle between range.x and range.y degrees,
 * 25–155 by default.
 */
using UnityEngine;

namespace TeltaNix.TheStarsII
{
    public class RandomSunLight : MonoBehaviour
    {
        public Vector2 range = new Vector2(25, 155);

        void Start()
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, Random.Range(range.x, range.y));
        }

    }
}
