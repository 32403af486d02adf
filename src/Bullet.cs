/*
 * Destroys any object carrying a Movement component that enters this trigger collider.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		Movement movement = other.transform.GetComponent<Movement>();
		if (movement != null)
		{
			Destroy(movement.gameObject);
		}
	}
}
