// Stand-in for the car physics package's Drivetrain (outside library): reports the car's forward
// speed in m/s (velo), measured each FixedUpdate from its Rigidbody's velocity along the car's
// forward; negative when reversing. Only this class writes it.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
    public float velo { get; private set; }

    private Rigidbody _body;

    void Awake()
    {
        _body = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        velo = Vector3.Dot(_body.velocity, transform.forward);
    }
}
