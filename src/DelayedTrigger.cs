/*
 * Counts delay down each frame and fires trigger once when it crosses zero; a delay that starts at
 * zero or below never fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class DelayedTrigger : MonoBehaviour
{
    public float delay;
    public UnityEvent trigger;
    
    void Start()
    {
        
    }

    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            if (delay <= 0)
            {
                trigger.Invoke();
            }
        }
    }
}
