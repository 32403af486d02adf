using UnityEngine;

public class StartGame : MonoBehaviour
{
    public string gameScene;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Dive") || Input.GetButtonDown("Jump"))
        {
            // An IntroFade must be in the scene. Each press calls FadeTo again.
            FindObjectOfType<IntroFade>().FadeTo(gameScene);
        }
    }
}
