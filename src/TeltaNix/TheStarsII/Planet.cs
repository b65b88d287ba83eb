/*
 * Places a different randomly chosen planet prefab at each position, parenting it there with zero
 * local offset and unit scale.
 */
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.TheStarsII
{
    public class Planet : MonoBehaviour
    {
        public Transform[] positions;

        public GameObject[] planets;

        void Start()
        {
            int[] indice = new int[planets.Length];
            for (int i = 0; i < indice.Length; i++)
            {
                indice[i] = i;
            }

            for (int i = 0; i < positions.Length; i++)
            {
                // Partial Fisher–Yates shuffle: pick from the first Length − i unused indices,
                // then move the last unused one into the picked slot. With 4 prefabs and a pick of
                // 1, indice becomes [0,3,2,3] and the next pick uses the first three. This needs
                // at least as many prefabs as positions.
                int random = Random.Range(0, indice.Length - i);
                GameObject go = Instantiate(planets[indice[random]]);
                if (go != null)
                {
                    Transform position = positions[i];
                    go.transform.parent = position;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                }

                indice[random] = indice[indice.Length - i - 1];
            }
        }
    }
}
