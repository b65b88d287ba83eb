/*
 * Asteroid component exposing a Setup hook that takes a rotation speed.
 */
using UnityEngine;

namespace TeltaNix.TheStarsII {
    public class Asteroid : MonoBehaviour {
        public void Setup(float rotateSpeed) {

        }
    }
}
