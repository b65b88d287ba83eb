/*
 * Eases the first material's colour toward a target every frame: ShieldUp shows the renderer and
 * eases to shieldColor, ShieldHit snaps to hitColor and eases back faster, ShieldDown hides the
 * renderer. Start must run before ShieldHit, which needs the material.
 */
using UnityEngine;

namespace TeltaNix.TheStarsII {
    [RequireComponent (typeof (MeshRenderer))]
    public class ForceShield : MonoBehaviour {

        public Color shieldColor;
        public Color hitColor;
        public float shieldUpDampTime = 1.5f;
        public float shieldHitDampTime = 0.3f;
        
        private Material material;
        private Color targetColor;
        private float velocity;
        private float dampTime;

        void Start() {
            material = GetComponent<MeshRenderer>().materials[0];
            targetColor = material.color;
        }

        void Update () {
            if (material != null) {
                // current is always 0, so t grows only through velocity, which ShieldUp and
                // ShieldHit reset to restart the ease.
                float t = Mathf.SmoothDamp(0.0f, 1.0f, ref velocity, dampTime);
                material.color = Color.Lerp(material.color, targetColor, t);
            }
        }

        public void ShieldUp() {
            GetComponent<MeshRenderer>().enabled = true;
            targetColor = shieldColor;
            dampTime = shieldUpDampTime;
            velocity = 0.0f;
        }

        public void ShieldHit() {
            material.color = hitColor;
            targetColor = shieldColor;
            dampTime = shieldHitDampTime;
            velocity = 0.0f;
        }

        public void ShieldDown() {
            GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
