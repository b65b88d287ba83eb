/*
 * Asteroid component exposing a Setup hook that takes a rotation speed.
 */
using UnityEngine;
using TeltaNix.TheStarsII;

namespace TeltaNix.TheStarsII {
    public class Asteroid : MonoBehaviour {
        public void Setup(float rotateSpeed) {

        }
    }
}
