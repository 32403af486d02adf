/*
 * Shuttles the plank back and forth between its starting position and endPointObject at a constant
 * speed, flipping state on each arrival. Objects that collide with this object are parented to the
 * plank so they ride along, and are unparented when contact ends. The enabled checks skip this
 * parenting while the component is disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Elevator : MonoBehaviour
{
	public enum State
    {
        GoingTo,
        GoingFrom,
    }
	
    public Transform plank;
    public Transform endPointObject;
    public float speed;

    /// <summary>
    /// Defaults to GoingTo, so the first leg runs from the start point toward endPointObject.
    /// </summary>
    private State state;

    private Vector3 startPoint;
    private List<GameObject> currentlyMoving;
    
    void Start()
    {
        startPoint = plank.transform.position;
        currentlyMoving = new List<GameObject>();
    }

    void Update()
    {
        Vector3 end;
        Vector3 start;
        if (state == State.GoingTo)
        {
            start = startPoint;
            end = endPointObject.position;
        }
        else
        {
            start = endPointObject.position;
            end = startPoint;
        }

        // Progress is measured from the start of the current leg. Once it reaches the leg length,
        // the plank snaps to the end and reverses; for example, with a start at 0 and an end at 5,
        // reaching 5.1 snaps it back to 5.
        var currentDist = (plank.position - start).magnitude;
        var tripDist = (end - start).magnitude;
        
        if (currentDist >= tripDist)
        {
            plank.position = end;
            state = state == State.GoingTo ? State.GoingFrom : State.GoingTo;
            return;
        }

        Vector3 direction = (end - start).normalized;
        plank.position += direction * speed * Time.deltaTime;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (!enabled)
        {
            return;
        }
        currentlyMoving.Add(other.gameObject);
        other.gameObject.transform.SetParent(plank);
    }

    private void OnCollisionExit(Collision other)
    {
        if (!enabled)
        {
            return;
        }
        // Only objects this elevator parented are unparented, so other hierarchies stay untouched.
        if (currentlyMoving.Contains(other.gameObject))
        {
            currentlyMoving.Remove(other.gameObject);
            other.gameObject.transform.SetParent(null);
        }
    }
}
