/*
 * Remembers this object's starting position and rotation and restores them when R is pressed. It
 * also zeroes linear and angular velocity if a Rigidbody is attached.
 */
using UnityEngine;

public class ResetOnR : MonoBehaviour
{
    private Vector3 startPosition;
    private Quaternion startRotation;
    private void Start()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            transform.position = startPosition;
            transform.rotation = startRotation;
            var rb = GetComponent<Rigidbody>();
            if(rb)
            {
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
            }
        }
    }
}
