/*
 * Drives a conveyor belt. Update scrolls the belt texture along its y offset and moves every
 * rigidbody in the trigger along the belt's forward axis. Objects with a Movement component are
 * not moved here; instead they receive the belt speed as environmentSpeed on entry, which is reset
 * to zero on exit, and they move themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransportbandScroller : MonoBehaviour
{

    public bool forward;
    public float scrollSpeed;
    public float scalar;
    public GameObject transportbandTextureObject;
    private Material transportMaterial;

    private List<Rigidbody> ridingBodies;

    // Start is called before the first frame update
    void Start()
    {
        transportMaterial = transportbandTextureObject.GetComponent<Renderer>().material;
        ridingBodies = new List<Rigidbody>();
    }

    /// <summary>
    /// World velocity of the belt: forward flips the sign, and scalar multiplies scrollSpeed to
    /// give the world speed.
    /// </summary>
    private Vector3 SpeedVector() {
        return transform.forward * (forward ? 1 : -1) * (scrollSpeed * scalar);
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 offset = transportMaterial.mainTextureOffset;
        offset.y += (forward ? 1 : -1) * scrollSpeed * Time.deltaTime;
        transportMaterial.mainTextureOffset = offset;

        // Apply movement to colliders
        ridingBodies.RemoveAll(body => body == null);
        foreach(Rigidbody ridingBody in ridingBodies)
        {
            // Bodies with Movement are skipped because their speed comes through environmentSpeed
            // instead.
            if(ridingBody.GetComponent<Movement>() == null)
            {
                Vector3 newPos = ridingBody.transform.position + SpeedVector() * Time.deltaTime;
                ridingBody.MovePosition(newPos);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Rigidbody body = other.GetComponent<Rigidbody>();
        if (body != null)
        {
            ridingBodies.Add(body);
        }

        Movement moveComp = other.GetComponent<Movement>();
        if(moveComp != null)
        {
            Debug.Log("Setting env speed:" + SpeedVector());
            // Set once on entry, so later changes to speed or direction do not reach a body
            // already on the belt.
            moveComp.environmentSpeed = SpeedVector();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Rigidbody body = other.GetComponent<Rigidbody>();
        if (body != null)
        {
            ridingBodies.Remove(body);
        }

        Movement moveComp = other.GetComponent<Movement>();
        if (moveComp != null)
        {
            moveComp.environmentSpeed = Vector3.zero;
        }
    }
}
