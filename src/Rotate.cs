/*
 * Spins this object about its local X axis at speed degrees per second, optionally starting from a
 * random angle.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public bool randomizeStartRotation = true;
	public float speed;

	private void Start()
	{
		if (randomizeStartRotation)
		{
			transform.Rotate(Vector3.right, Random.Range(0, 360));
		}
	}

	// Update is called once per frame
	void Update()
    {
        transform.Rotate(Vector3.right, speed * Time.deltaTime);
    }
}
