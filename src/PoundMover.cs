/*
 * Cycles pounder through a four-state loop. It waits upTime at the start point, moves toward
 * endPositionObject at downSpeed, waits downTime there, then returns at upSpeed. progress counts
 * seconds in the current state and resets at each transition. The moving states ignore progress,
 * end by distance and snap to the exact endpoint.
 */
using UnityEngine;

public class PoundMover : MonoBehaviour
{
    private enum State
    {
        Up,
        GoingDown,
        Down,
        GoingUp
    }
    
    public Transform endPositionObject;
    public Transform pounder;

    public float upTime;
    public float downSpeed;
    public float transitionTime;
    public float downTime;
    public float upSpeed;

    private Vector3 startPoint;
    private State state;
    private float progress;
    
    
    // Start is called before the first frame update
    void Start()
    {
        startPoint = pounder.position;
        state = State.Up;
        progress = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        progress += Time.deltaTime;
        
        switch (state)
        {
            case State.Up:
                if (progress >= upTime)
                {
                    state = State.GoingDown;
                    progress = 0;
                }
                break;
            case State.GoingDown:
                // The direction is recomputed each frame from the fixed start point, so it follows
                // endPositionObject if that object moves.
                var dirDown = (endPositionObject.position - startPoint).normalized;
                pounder.position += dirDown * downSpeed * Time.deltaTime;

                var dist = (startPoint - endPositionObject.position).magnitude;
                // Arrival is when the distance travelled from the start reaches the full gap. For
                // example, a gap of 3 at downSpeed 6 takes about 0.5 seconds, and the snap removes
                // any overshoot.
                if ((pounder.position - startPoint).magnitude >= dist)
                {
                    state = State.Down;
                    progress = 0;
                    pounder.position = endPositionObject.position;
                }
                break;
            case State.Down:
                if (progress >= downTime)
                {
                    state = State.GoingUp;
                    progress = 0;
                }
                break;
            case State.GoingUp:
                var dirUp = (startPoint - endPositionObject.position).normalized;
                pounder.position += dirUp * upSpeed * Time.deltaTime;

                var dist2 = (startPoint - endPositionObject.position).magnitude;
                // Same arrival check as going down, measured from the end point instead.
                if ((pounder.position - endPositionObject.position).magnitude >= dist2)
                {
                    state = State.Up;
                    progress = 0;
                    pounder.position = startPoint;
                }
                break;
            default:
                // Unreachable with the four defined states.
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
