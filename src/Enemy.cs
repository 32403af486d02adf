/*
 * Turns toward the player every frame. While the horizontal distance lies between minRange and
 * maxRange, it fires bullets on a timer and walks toward the player, as the shoots and walks flags
 * allow. Heal clears both flags, leaving only the turning.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public GameObject bullet;
    public float bulletSpeed;
    public float shootInterval;
    public float minRange;
    public float maxRange;
    public float walkSpeed;
    
    public bool shoots;
    public bool walks;

    private GameObject player;
    private float timer;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        // Expects a Movement in the scene at Start; the null check in Update then covers the
        // player being destroyed later.
        player = FindObjectOfType<Movement>().gameObject;
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (player != null)
        {
            var playerDir = player.transform.position - transform.position;

            var dir = playerDir.normalized;
            // Range checks use the XZ distance and ignore any height difference.
            var flattenedPlayerDir = new Vector2(playerDir.x, playerDir.z);

            if (flattenedPlayerDir.magnitude > minRange && flattenedPlayerDir.magnitude < maxRange)
            {
                timer -= Time.deltaTime;
                // The timer counts down only while the player is in range, and adding the interval
                // keeps the leftover time so the firing rate stays steady. Because timer starts at
                // 0, the first shot comes on the first in-range frame.
                if (timer < 0 && shoots)
                {
                    timer += shootInterval;
                    var go = Instantiate(bullet);
                    // Spawns one unit ahead along the aim direction; the bullet is destroyed after
                    // 10 seconds.
                    go.transform.position = transform.position + dir;
                    var bulletVel = dir * bulletSpeed;
                    go.GetComponent<Rigidbody>().velocity = bulletVel;
                    Destroy(go, 10);
                }

                if (walks)
                {
                    var vel = dir * walkSpeed;
                    // Keeps the current vertical velocity so gravity still acts while walking.
                    vel.y = rb.velocity.y;
                    rb.velocity = vel;
                }
            }

            var flattenedDir = flattenedPlayerDir.normalized;
            // Facing is updated only beyond 1 unit of horizontal distance, which avoids an
            // unstable direction when the player is nearly overhead.
            if (flattenedPlayerDir.magnitude > 1f)
            {
                transform.forward = new Vector3(flattenedDir.x, 0, flattenedDir.y);
            }
        }
    }

    public void Heal()
    {
        shoots = false;
        walks = false;
    }
}
