using UnityEngine;

public class MovingBlock : MonoBehaviour
{
    public float speed;
    public int time;

    private int dir;
    // Start is called before the first frame update
    void Start()
    {
        dir = -1;
        // Flips direction every `time` seconds, starting immediately, so the first leg goes up.
        InvokeRepeating("SwapDirection",0,time);
    }

    // Update is called once per frame
    void Update()
    {
        var pos = transform.position;
        // speed is in units per frame; no deltaTime is applied.
        pos.y += speed * dir;
        transform.position = pos;
    }

    private void SwapDirection()
    {
        dir *= -1;
    }
}
