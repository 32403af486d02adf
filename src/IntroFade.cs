/*
 * Drives a black RawImage overlay. On load it fades from opaque to clear over one second; after
 * FadeTo it fades back to opaque and then loads the requested scene. Unscaled time keeps the fade
 * running even while Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class IntroFade : MonoBehaviour
{
    private float timer;
    private RawImage image;
    private string nextScene;
    void Start()
    {
        image = GetComponent<RawImage>();
        image.color = Color.black;
    }
    
    void Update()
    {
        timer += Time.unscaledDeltaTime;
        var time = Mathf.Clamp(1.0f - timer, 0.0f, 1.0f);

        if (nextScene != null)
        {
            time = 1 - time;
            if (timer > 1.0f)
            {
                SceneManager.LoadScene(nextScene);
            }
        }

        image.color = new Color(0.0f, 0.0f, 0.0f, time);
    }

    public void FadeTo(string scene)
    {
        // Only the first request counts, so repeated calls every frame, as RespawnManager makes,
        // do not restart the fade.
        if (nextScene == null)
        {
            nextScene = scene;
            timer = 0.0f;
        }
    }
}
