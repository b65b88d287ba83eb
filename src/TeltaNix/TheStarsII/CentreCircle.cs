/*
 * Spins this ring each frame at a rate set by the tagged Player's heading, finding the player
 * lazily and skipping frames while none exists.
 */
using UnityEngine;

namespace TeltaNix.TheStarsII {
    public class CentreCircle : MonoBehaviour {
        GameObject playerRoot;

        void Update() {
            LazyLoadPlayer();
            if (playerRoot == null) {
                return;
            }
            // Distance of the heading from zero, 0..180: z=30 and z=330 both give 30.
            float zRotation = (180 - Mathf.Abs(playerRoot.transform.rotation.eulerAngles.z - 180));
            int movingSign = 1; // moving counter-clockwise  
            if (playerRoot.transform.rotation.eulerAngles.z > 180) {
                movingSign = -1; // moving clockwise
            }
            // Half the signed angle becomes degrees per second, e.g. z=330 gives -15.
            transform.Rotate(new Vector3(0, 0, (movingSign * zRotation *Time.deltaTime/2)));
        }
        void LazyLoadPlayer() {
            if (playerRoot == null) {
                playerRoot = GameObject.FindGameObjectWithTag("Player");
            }
        }
    }
}
