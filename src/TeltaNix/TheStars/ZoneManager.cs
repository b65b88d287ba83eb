/*
 * Keeps five zones in a plus shape around the player. When the player enters an edge zone, that
 * zone becomes the centre and the others shift so the cross surrounds it again. Example with
 * zoneSize 20 and entering left at x = −20: top and down move to x = −20, right moves from +20 to
 * −40 and becomes left, and the old centre at 0 becomes right.
 */
using UnityEngine;

namespace TeltaNix.TheStars
{
    public class ZoneManager : MonoBehaviour
    {
        public Zone leftZone;
        public Zone topZone;
        public Zone centerZone;
        public Zone rightZone;
        public Zone downZone;

        /// <summary>
        /// Zone picks one of these at random for each spawn.
        /// </summary>
        public Health[] asteriods;

        /// <summary>
        /// Size for one zone, in Unity Unit.
        /// </summary>
        public float zoneSize = 20;

        /// <summary>
        /// Lets player enter zone, and re-arrange zone.
        /// </summary>
        public void EnterZone(Zone zone)
        {
            // Entering the centre zone matches no branch and changes nothing.
            if (zone.Equals(leftZone))
            {
                topZone.transform.position += Vector3.left * zoneSize;
                downZone.transform.position += Vector3.left * zoneSize;
                // The far zone jumps three sizes: from one side of the centre to one beyond the
                // new centre.
                rightZone.transform.position += Vector3.left * zoneSize * 3;

                Zone temp = centerZone;
                centerZone = leftZone;
                leftZone = rightZone;
                rightZone = temp;
            }
            else if (zone.Equals(topZone))
            {
                leftZone.transform.position += Vector3.forward * zoneSize;
                rightZone.transform.position += Vector3.forward * zoneSize;
                downZone.transform.position += Vector3.forward * zoneSize * 3;

                Zone temp = centerZone;
                centerZone = topZone;
                topZone = downZone;
                downZone = temp;
            }
            else if (zone.Equals(rightZone))
            {
                topZone.transform.position += Vector3.right * zoneSize;
                downZone.transform.position += Vector3.right * zoneSize;
                leftZone.transform.position += Vector3.right * zoneSize * 3;

                Zone temp = centerZone;
                centerZone = rightZone;
                rightZone = leftZone;
                leftZone = temp;
            }
            else if (zone.Equals(downZone))
            {
                leftZone.transform.position += Vector3.back * zoneSize;
                rightZone.transform.position += Vector3.back * zoneSize;
                topZone.transform.position += Vector3.back * zoneSize * 3;

                Zone temp = centerZone;
                centerZone = downZone;
                downZone = topZone;
                topZone = temp;
            }
        }
    }
}
