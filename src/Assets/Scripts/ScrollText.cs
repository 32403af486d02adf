/*
 * Reveals the Text component's words one by one. At start, each space-separated word is hidden
 * behind a random string of 1s and 0s of the same length. Update then swaps the real words back in
 * at fifteen per second, rebuilding the string only when the revealed count changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ScrollText : MonoBehaviour
{
    private Text text;
    private string[] parts;
    private string[] binaryParts;
    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        parts = text.text.Split(' ');
        text.text = "";

        binaryParts = new string[parts.Length];
        for(int i = 0; i < parts.Length; i++)
        {
            string newText = "";
            for (int j = 0; j < parts[i].Length; j++)
            {
                newText += Random.value < 0.5f ? "1" : "0";
            }
            binaryParts[i] = newText;
        }
    }

    /// <summary>
    /// Starts at -1 so the first Update always writes the text, even when no word is revealed yet.
    /// </summary>
    int completed = -1;
    void Update()
    {
        // Unscaled time keeps the reveal running when Time.timeScale is lowered or zero.
        timer += Time.unscaledDeltaTime;

        // For example, after 0.2 s, floor(3.0) reveals three words; the cap stops at parts.Length.
        int done = Mathf.Min(Mathf.FloorToInt(timer * 15.0f), parts.Length);
        if (done != completed)
        {
            completed = done;
            string newText = "";
            for(int i = 0; i < parts.Length; i++)
            {
                if(i < done)
                {
                    newText += parts[i];
                }
                else
                {
                    newText += binaryParts[i];
                }
                if(i != parts.Length - 1)
                {
                    newText += " ";
                }
            }
            text.text = newText;
        }
    }
}
