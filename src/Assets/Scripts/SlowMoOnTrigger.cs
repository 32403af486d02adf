/*
 * Slows the whole game while any object whose name contains "Bullet" is inside this trigger.
 * Entering adds the object to a list, leaving removes it, and Update sets Time.timeScale to
 * slowTimeScale or back to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlowMoOnTrigger : MonoBehaviour
{
    public float slowTimeScale;

    private List<GameObject> slowMoCausers;

    // Start is called before the first frame update
    void Start()
    {
        slowMoCausers = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        // Destroyed bullets never fire OnTriggerExit, so they are dropped here.
        slowMoCausers.RemoveAll(go => go == null);
        if (slowMoCausers.Count > 0)
        {
            Time.timeScale = slowTimeScale;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Contains("Bullet"))
        {
            slowMoCausers.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        slowMoCausers.Remove(other.gameObject);
    }

}
