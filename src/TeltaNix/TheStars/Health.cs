using UnityEngine;

namespace TeltaNix.TheStars
{
    public class Health : MonoBehaviour
    {
        /// <summary>
        /// The drop weight to item.
        /// </summary>
        public DropWeight[] dropList;

        /// <summary>
        /// The HP of actor, health.
        /// </summary>
        protected float hitPoint;

        /// <summary>
        /// The drop radius.
        /// </summary>
        public float dropRadius = 0.7f;

        /// <summary>
        /// Sets the actor health.
        /// </summary>
        /// <param name="hitPoint">Hit point.</param>
        public virtual void SetHealth(float hitPoint)
        {
            this.hitPoint = hitPoint;
        }

        /// <summary>
        /// Damage to entity.
        /// </summary>
        /// <param name="damage">Damage.</param>
        public virtual void Damage(float damage)
        {
            hitPoint -= damage;

            if (hitPoint <= 0)
            {
                // Kill object
                Destroy(gameObject);

                // Drop object
                Drop();
            }
        }

        /// <summary>
        /// Drops the item when destroyed.
        /// </summary>
        protected virtual void Drop()
        {
            // If no drop list is exist, just leave the game
            if (dropList.Length <= 0)
                return;

            // Prepare weight, cumulative distribution.
            float[] weights = new float[dropList.Length];
            float prev = 0;
            for (int i = 0; i < dropList.Length; i++)
            {
                prev += dropList[i].weight;
                weights[i] = prev;
            }

            float random = Random.Range(0.0f, prev);

            int index = -1;
            for (int i = 0; i < dropList.Length; i++)
            {
                if (random < weights[i])
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0 && dropList[index].prefab != null)
            {
                for (int i = 0; i < dropList[index].count; i++)
                {
                    Vector2 radiusOffset = Random.insideUnitCircle.normalized * dropRadius;
                    Instantiate(dropList[index].prefab, transform.position + new Vector3(radiusOffset.x, 0.0f, radiusOffset.y), Quaternion.identity);
                }
            }
        }
    }

    /// <summary>
    /// Data structure for drop chance
    /// </summary>
    [System.Serializable]
    public class DropWeight
    {
        /// <summary>
        /// Prefab to be drop on entity death.
        /// </summary>
        public GameObject prefab;
        /// <summary>
        /// The weight of appearance.
        /// </summary>
        public float weight;
        /// <summary>
        /// How many of this object will be drop.
        /// </summary>
        public int count = 1;
    }
}
