/*
 * Records the world rotation at Start and restores it every fixed step, undoing rotation from
 * parents or physics.
 */
using UnityEngine;

public class WontRotate : MonoBehaviour
{
    private Quaternion initRotation;

    void Start()
    {
        initRotation = transform.rotation;
    }

    void FixedUpdate()
    {
        transform.rotation = initRotation;
    }
}
