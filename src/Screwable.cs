/*
 * Marks an object as screwed and raises screwEvent on every screw. screwEventFirstTime is raised
 * only through screwFirst, which the player's screwing uses, while RespawnManager's restore calls
 * screw alone.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable] public class ScrewableEvent :UnityEvent<Screwable> { }

public class Screwable : MonoBehaviour
{
    public ScrewableEvent screwEvent;
    public ScrewableEvent screwEventFirstTime;

    public bool isScrewed;

    public float screwLength;

    public void screw()
    {
        isScrewed = true;
        screwEvent.Invoke(this);
    }

    public void screwFirst()
    {
        screw();
        screwEventFirstTime.Invoke(this);
    }
}
