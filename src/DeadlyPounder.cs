/*
 * Tracks the objects inside its trigger. Each frame it destroys any of them that has a Movement
 * component reporting OnGround, so a player standing under it is crushed while one in the air
 * survives.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeadlyPounder : MonoBehaviour
{
    private List<GameObject> threatenedObjects;
    private void Start()
    {
        threatenedObjects = new List<GameObject>();
    }

    private void Update()
    {
        // Drops entries already destroyed elsewhere, because Unity's == treats destroyed objects
        // as null, before they are used in the loop.
        threatenedObjects.RemoveAll(go => go == null);
        foreach (var obj in threatenedObjects)
        {
            var move = obj.GetComponent<Movement>();
            if (move is { } && move.OnGround())
            {
                Destroy(obj.gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        threatenedObjects.Add(other.gameObject);
    }
    
    private void OnTriggerExit(Collider other)
    {
        threatenedObjects.Remove(other.gameObject);
    }
}
