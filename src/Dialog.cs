/*
 * Freezes game time while shown; on the Jump button it removes itself, restores normal time and
 * raises onFinish.
 */
using UnityEngine;
using UnityEngine.Events;

public class Dialog : MonoBehaviour
{
    public UnityEvent onFinish;
    
    private void Start()
    {
        Time.timeScale = 0;
    }

    void Update()
    {
        if (Input.GetButtonDown("Jump"))
        {
            Destroy(gameObject);
            Time.timeScale = 1;
            onFinish.Invoke();
        }
    }
}
