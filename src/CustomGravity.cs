using UnityEngine;

/// <summary>
/// Gravity scaled per body: each fixed step adds Physics.gravity times gravityScale.
/// </summary>
public class CustomGravity : MonoBehaviour
{
    public float gravityScale = 1f;
    private Rigidbody rigidbody;

    void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        rigidbody.velocity += Physics.gravity * gravityScale * Time.fixedDeltaTime;
    }
}
