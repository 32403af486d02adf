/*
 * Destroys any object with a Movement component that touches this object, whether through a
 * trigger or a solid collision.
 */
using UnityEngine;

public class KillOnPlayerTouch : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Movement>() is { } player)
        {
            Destroy(player.gameObject);
        }
    }
    private void OnCollisionEnter(Collision other)
    {
        if(other.collider.GetComponent<Movement>() is { } player)
        {
            Destroy(player.gameObject);
        }
    }
}
