/*
 * Moves damager from this object's start position to endPointObject and back once per period,
 * easing each half with smoothstep, while spinning it about its X axis.
 */
using UnityEngine;

public class LinearMovingDanger : MonoBehaviour
{
    public GameObject damager;
    public Transform endPointObject;
    public float period;
    public float rotations;
    private float progress;
    private Vector3 startPoint;
    private Vector3 endPoint;
    void Start()
    {
        startPoint = transform.position;
        endPoint = endPointObject.transform.position;
    }

    private void Update()
    {
        progress += Time.deltaTime;

        // Fraction of the current cycle: the first half travels out and the second half returns.
        // For example, period 4 at progress 5 gives 0.25, which is halfway along the outward leg.
        var percent = (progress % period) / period;
        // Degrees per second that complete the given number of full turns in each half-period; for
        // example, rotations 1 with period 4 gives 180.
        var rotationsPerSecond = rotations * 360 / (period / 2);

        if (percent < 0.5)
        {
            var val = percent / 0.5f;
            damager.transform.position = Vector3.Lerp(startPoint, endPoint, Mathf.SmoothStep(0, 1, val));
            damager.transform.Rotate(Vector3.right, Time.deltaTime * rotationsPerSecond);
        }
        else
        {
            var val = (percent - 0.5f) / 0.5f;
            damager.transform.position = Vector3.Lerp(endPoint, startPoint, Mathf.SmoothStep(0, 1, val));
            damager.transform.Rotate(Vector3.right, Time.deltaTime * rotationsPerSecond);
        }
    }
}
