/*
 * Holds a color palette and one current index on an object kept across scene loads, so a color
 * advanced at a round's end carries into the next scene. Awake picks a random start index.
 * NextColor picks a random index that differs from the current one whenever the pool has more than
 * one color.
 */
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.TheStarsII
{
    public class GradientManager : Singleton<GradientManager>
    {
        public Color[] colorPool;

        int currentIndex = -1;

        protected override void Awake()
        {
            base.Awake();

            currentIndex = Random.Range(0, colorPool.Length);
            DontDestroyOnLoad(this.gameObject);
        }

        public Color GetCurrentColor()
        {
            if(currentIndex >= 0 && currentIndex < colorPool.Length)
            {
                return colorPool[currentIndex];
            }

            // Fallback for an empty pool, where index 0 is out of range.
            return Color.cyan;
        }

        public Color NextColor()
        {
            int temp = Random.Range(0, colorPool.Length);
            while(temp == currentIndex && colorPool.Length > 1)
            {
                temp = Random.Range(0, colorPool.Length);
            }

            currentIndex = temp;

            return GetCurrentColor();
        }
    }
}
