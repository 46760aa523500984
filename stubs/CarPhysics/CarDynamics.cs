// Stand-in for the car physics package's CarDynamics (outside library): drives the car's Rigidbody
// from its controller. With `external` the input comes from the first enabled CarController that is
// not the default MobileCarController; with `mobile` from the enabled MobileCarController.
// Each FixedUpdate the forward speed is changed by throttle, brake (which reverses past a stop, up
// to a third of maxSpeed) and a small rolling slowdown without pedals; steering turns the car about
// world up in proportion to speed; the body's velocity is set along the car's forward, keeping its
// vertical part.
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CarDynamics : MonoBehaviour
{
    public enum Controller { mobile, external }

    public Controller controller = Controller.mobile;

    public float maxSpeed = 30f;          // m/s
    public float acceleration = 8f;       // m/s² at full throttle
    public float brakeDeceleration = 15f; // m/s² at full brake
    public float turnRate = 60f;          // deg/s at full steer and full speed

    private const float RollingDeceleration = 1f; // m/s² with no pedal pressed

    private Rigidbody _body;

    void Awake()
    {
        _body = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        float throttle = 0f;
        float brake = 0f;
        float steer = 0f;

        CarController input = FindInput();
        if (input != null)
        {
            throttle = Mathf.Clamp01(input.throttleInput);
            brake = Mathf.Clamp01(input.brakeInput);
            steer = Mathf.Clamp(input.steerInput, -1f, 1f);
        }

        float dt = Time.fixedDeltaTime;
        Vector3 velocity = _body.velocity;
        float speed = Vector3.Dot(velocity, transform.forward);

        speed += throttle * acceleration * dt;
        speed -= brake * brakeDeceleration * dt;
        if (throttle <= 0f && brake <= 0f)
            speed = Mathf.MoveTowards(speed, 0f, RollingDeceleration * dt);
        speed = Mathf.Clamp(speed, -maxSpeed / 3f, maxSpeed);

        if (maxSpeed > 0f)
        {
            // Reversing gives a negative speed, so the turn follows the direction of travel.
            float angle = steer * turnRate * dt * (speed / maxSpeed);
            transform.Rotate(Vector3.up, angle, Space.World);
        }

        Vector3 newVelocity = transform.forward * speed;
        newVelocity.y = velocity.y;
        _body.velocity = newVelocity;
    }

    private CarController FindInput()
    {
        bool wantExternal = controller == Controller.external;

        foreach (CarController candidate in GetComponents<CarController>())
        {
            if (!candidate.enabled)
                continue;

            bool isDefault = candidate is MobileCarController;
            if (isDefault != wantExternal)
                return candidate;
        }

        return null;
    }
}
