using UnityEngine;

/// <summary>
/// Only holds a target and an offset; it has no per-frame behaviour.
/// </summary>
public class CameraSpline : MonoBehaviour
{
    public Transform Target;
    public Vector3 Offset;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
