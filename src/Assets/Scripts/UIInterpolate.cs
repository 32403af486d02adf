/*
 * Animates a UI element between its start position and that position offset by moveDir, driven by
 * an AnimationCurve over moveTime seconds after delay.
 */
using UnityEngine;

public class UIInterpolate : MonoBehaviour
{
    public Vector2 moveDir;
    public float moveTime;
    public float delay;
    public AnimationCurve curve;

    private Vector3 startPos;
    private RectTransform rect;

    void Start()
    {
        rect = GetComponent<RectTransform>();
        startPos = rect.position;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 destination = startPos + Vector3.right * moveDir.x + Vector3.up * moveDir.y;

        float t = Mathf.Clamp((Time.time - delay) / moveTime, 0, 1);
        // The curve is inverted, so a curve rising from 0 to 1 moves the element from the
        // destination back to the start.
        float c = 1 - curve.Evaluate(t);

        Vector3 pos = Vector3.Lerp(startPos, destination, c);
        rect.position = pos;
    }
}
