using UnityEngine;

public class WontRotate : MonoBehaviour
{
    private Quaternion initRotation;

    void Start()
    {
        initRotation = transform.localRotation;
    }

    void FixedUpdate()
    {
        transform.rotation = initRotation;
    }
}
