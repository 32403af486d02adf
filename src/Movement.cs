/*
 * Player controller with three states. Walk handles camera-relative input, jumping, a double jump
 * and gravity. Dive pauses, then plunges straight down while spinning. Screwing drives a Screwable
 * down with the player until screwLength seconds pass, then calls screwFirst and returns to Walk.
 * Each frame the active state returns a velocity, which is written to the Rigidbody with
 * environmentSpeed added. Collisions end a dive, either by starting Screwing on an unscrewed
 * Screwable or by returning to Walk. Triggers save checkpoints, turn the camera, switch scenes and
 * show instructions.
 */
using System;
using UnityEngine;

public class Movement : MonoBehaviour
{
    
    private enum MoveState
    {
        Walk,
        Dive,
        Screwing,
    }
    
    public float speed;
    public float jumpSpeed;
    public float upGravity;
    public float downGravity;
    public float diveSpeed; 
    public LayerMask groundLayer;

    public GameObject screwSound;

    private Rigidbody rb;
    private bool hasDoubleJumped;

    private MoveState state;
    private float diveTimer;
    
    /// <summary>
    /// Set to 0.1 on every dive frame and counted down in Update, so enemies touched within 0.1
    /// seconds after a dive ends are still disabled.
    /// </summary>
    private float killTimer;
    private CameraFollow cameraFollow;

    private Screwable currentScrew;
    private float screwTimer;

    public Animator animator;
    public Vector3 environmentSpeed;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        state = MoveState.Walk;
        // Walk input and camera turn zones both rely on a CameraFollow existing in the scene.
        cameraFollow = FindObjectOfType<CameraFollow>();
    }

    void Update()
    {
        killTimer -= Time.deltaTime;
        var vel = rb.velocity;

        switch (state)
        {
            case MoveState.Walk:
                vel = walkState(vel);
                break;
            case MoveState.Dive:
                vel = diveState(vel);
                break;
            case MoveState.Screwing:
                vel = screwState(vel);
                break;
        }

        rb.velocity = vel;
        // walkState overwrites x and z from input each frame, so horizontal environmentSpeed is
        // not carried over, while any vertical part stays in the velocity read on the next frame.
        rb.velocity += environmentSpeed;

        // Falling below y -10 destroys the player, which RespawnManager detects as a death.
        if (transform.position.y < -10)
        {
            Destroy(gameObject);
        }
    }

    private Vector3 walkState(Vector3 vel)
    {
        Vector2 dirVector = new Vector2();
        // Movement axes are the camera rig's forward and right vectors flattened to XZ, which
        // makes input camera-relative.
        Vector2 forwardVector = new Vector2(cameraFollow.transform.forward.x, cameraFollow.transform.forward.z);
        Vector2 rightVector = new Vector2(cameraFollow.transform.right.x, cameraFollow.transform.right.z);
        dirVector += forwardVector * Input.GetAxisRaw("Vertical");
        dirVector += rightVector * Input.GetAxisRaw("Horizontal");

        // Facing changes only with meaningful input, so releasing the keys keeps the last
        // direction.
        if (dirVector.magnitude > 0.1f)
        {
            transform.forward = new Vector3(dirVector.x, 0, dirVector.y);
        }

        // Normalizing keeps diagonal input from being faster than straight input; zero input stays
        // zero.
        dirVector.Normalize();
        dirVector = dirVector * speed;

        vel.x = dirVector.x;
        vel.z = dirVector.y;

        if (OnGround())
        {
            hasDoubleJumped = false;
        }

        // Any upward speed counts as jumping; otherwise all air animation flags are cleared.
        if (vel.y > 0.01f)
        {
            animator.SetBool("jumping", true);
        }
        else
        {
            animator.SetBool("jumping", false);
            animator.SetBool("doubleJumping", false);
            animator.SetBool("screwing", false);
        }

        if (Input.GetButtonDown("Jump"))
        {
            // A jump is allowed on the ground or once in the air; hasDoubleJumped resets only on
            // ground contact while walking.
            if (OnGround() || !hasDoubleJumped)
            {
                vel.y = jumpSpeed;
                if (!OnGround())
                {
                    animator.SetBool("doubleJumping", true);
                    hasDoubleJumped = true;
                }
            }
        }

        if (Input.GetButtonDown("Dive") && !OnGround())
        {
            state = MoveState.Dive;
            animator.SetBool("screwing", true);
            animator.SetBool("jumping", false);
            diveTimer = 0;
            // Snaps horizontally over a Screwable found below so the dive lines up with it.
            var snapObj = getSnapObject();
            if (snapObj != null)
            {
                transform.position = new Vector3(snapObj.transform.position.x, transform.position.y, snapObj.transform.position.z);
            }
        }
        
        // Rising and falling use different gravity values.
        var grav = vel.y > 0 ? upGravity : downGravity;
        vel.y -= Time.deltaTime * grav;

        return vel;
    }

    private Vector3 diveState(Vector3 vel)
    {
        diveTimer += Time.deltaTime;
        
        // For the first 0.35 seconds a dive hangs in place without spinning; after that the player
        // drops at diveSpeed while spinning at 2160 degrees per second.
        bool shouldMove = diveTimer > 0.35f;
        var speed = shouldMove ? diveSpeed : 0;
        killTimer = 0.1f;

        var angle = shouldMove ? 2160 : 0;
        transform.Rotate(Vector3.up, Time.deltaTime * angle);

        // Returns only downward velocity, so all horizontal motion stops during a dive.
        return Vector3.down * speed;
    }

    private Vector3 screwState(Vector3 vel)
    {
        // Moves the player and the screw down together at one unit per second through their
        // transforms, because the returned velocity is zero.
        Vector3 p = Vector3.down * Time.deltaTime;
        transform.position += p;
        currentScrew.transform.position += p;

        var angle = 1080f;
        transform.Rotate(Vector3.up, Time.deltaTime * angle);
        currentScrew.transform.Rotate(Vector3.up, Time.deltaTime * angle, Space.Self);

        screwTimer += Time.deltaTime;
        // Screwing lasts screwLength seconds at one unit per second, so both sink by about
        // screwLength units. This matches the offset RespawnManager applies when it restores
        // screwed objects.
        if (screwTimer > currentScrew.screwLength)
        {
            currentScrew.screwFirst();
            state = MoveState.Walk;
        }
        
        return Vector3.zero;
    }

    private GameObject getSnapObject()
    {
        // Returns the first hit in the array that has a Screwable on itself or a child and sits
        // more than 1 unit below the player.
        foreach (var hit in Physics.SphereCastAll(transform.position, 1.5f, Vector3.down))
        {
            if (hit.transform.GetComponentInChildren<Screwable>() != null 
                && hit.transform.position.y + 1f < transform.position.y)
            {
                return hit.transform.gameObject;
            }
        }

        return null;
    }
    
    public bool OnGround()
    {
        // Tests a capsule from the player's position down to 0.55 below it, with radius 0.475,
        // against groundLayer only.
        return Physics.CheckCapsule(transform.position, transform.position - Vector3.up * 0.55f, 0.475f, groundLayer);
    }

    private void OnCollisionEnter(Collision other)
    {
        // Disables the Enemy script, stopping its shooting, walking and turning, during a dive and
        // shortly after it.
        if (killTimer > 0)
        {
            var enemy = other.transform.GetComponent<Enemy>();
            if (enemy != null)
            {
                enemy.enabled = false;
            }
        }
        // Any collision while diving ends the dive: an unscrewed Screwable starts screwing, and
        // anything else returns to Walk.
        if (state == MoveState.Dive)
        {
            var screwable = other.transform.GetComponentInChildren<Screwable>();
            if (screwable != null && !screwable.isScrewed)
            {
                state = MoveState.Screwing;
                currentScrew = screwable;
                screwTimer = 0;
                Instantiate(screwSound, transform.position, Quaternion.identity);
            }
            else
            {
                state = MoveState.Walk;
            }
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.GetComponent<Checkpoint>() != null)
        {
            RespawnManager respawnManager = FindObjectOfType<RespawnManager>();
            if (respawnManager != null)
            {
                respawnManager.SaveState(transform.position);
            }
        }
        if (other.transform.GetComponent<CameraTurnZone>() != null)
        {
            var rot = other.transform.rotation;
            cameraFollow.LerpTo(rot);
        }
        if (other.transform.GetComponent<SwitchScene>() != null)
        {
            // Requires an IntroFade in the scene to carry out the scene switch.
            FindObjectOfType<IntroFade>().FadeTo(other.transform.GetComponent<SwitchScene>().sceneName);
        }
        if (other.transform.GetComponent<InstructionDialog>() != null)
        {
            other.GetComponent<InstructionDialog>().instruction.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.GetComponent<InstructionDialog>() != null)
        {
            other.GetComponent<InstructionDialog>().instruction.SetActive(false);
        }
    }
}
