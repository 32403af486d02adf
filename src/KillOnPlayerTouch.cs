using UnityEngine;

public class KillOnPlayerTouch : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Movement player;
        if ((player = other.GetComponent<Movement>()) is { })
        {
            Destroy(player.gameObject);
        }
    }
    private void OnCollisionEnter(Collision other)
    {
        Movement player;
        if((player = other.collider.GetComponent<Movement>()) is { })
        {
            Destroy(player.gameObject);
        }
    }
}
