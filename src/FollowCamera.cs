/*
 * Each frame moves Spline to Target's position plus Offset. It then places this object at the
 * point splinePercent of the way along the spline, plus the spline's position.
 */
using UnityEngine;
using FluffyUnderware.Curvy;
using DG.Tweening;

public class FollowCamera : MonoBehaviour
{
    public Transform Target;
    public Vector3 Offset;
    public Vector3 JumpOffset;
    private float maxDistance;
    Sequence offsetSequence;

    public CurvySpline Spline;
    public float splinePercent = 0;

    public float SplinePercent
    {
        get
        {
            return splinePercent;
        }
        set
        {
            // Clamped to 0..100, e.g. 150 becomes 100, which samples the spline's end. Writing the
            // public field directly skips this clamp.
            splinePercent = Mathf.Clamp(value, 0, 100);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        maxDistance = Vector3.Distance(Offset, JumpOffset);
    }

    // Update is called once per frame
    void Update()
    {
        if (Target && Spline)
        {
            // The spline is moved before sampling, so the camera uses this frame's target
            // position.
            Spline.transform.position = Target.position + Offset;
        }

        if (Spline)
        {
            transform.position = Spline.Interpolate(splinePercent / 100f) + Spline.transform.position;
        }
    }
}
