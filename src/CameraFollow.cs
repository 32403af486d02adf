/*
 * Eases this rig toward the player on every physics step and keeps the child camera aimed at the
 * player. LerpTo starts a one-second rotation blend that FixedUpdate runs down, and a negative
 * lerpTimer means no blend is active.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject player;

    private Rigidbody rb;
    private Camera camera;

    private Quaternion startRotation;
    private Quaternion endRotation;
    private float lerpTimer;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        camera = GetComponentInChildren<Camera>();
        lerpTimer = -1;
    }

    void FixedUpdate()
    {
        if (player != null)
        {
            var pos = transform.position;
            var playerPos = player.transform.position;
            // Moves 10% of the remaining gap per step, so the distance shrinks geometrically; for
            // example, 10 units away becomes 9 after one step.
            pos += (playerPos - pos) * 0.1f;

            camera.transform.LookAt(player.transform);
            transform.position = pos;
        }

        if (lerpTimer >= 0)
        {
            lerpTimer -= Time.deltaTime;
            if (lerpTimer < 0)
            {
                transform.rotation = endRotation;
            }
            else
            {
                // lerpTimer counts down from 1 to 0, so the blend factor 1 - lerpTimer rises from
                // 0 to 1 over about one second.
                transform.rotation = Quaternion.Lerp(startRotation, endRotation, 1 - lerpTimer);
            }
        }
    }

    public void LerpTo(Quaternion rotation)
    {
        startRotation = transform.rotation;
        endRotation = rotation;
        lerpTimer = 1;
    }
}
