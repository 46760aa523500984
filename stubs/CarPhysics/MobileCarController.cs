// Stand-in for the car physics package's MobileCarController (outside library): the car's default
// controller. Each FixedUpdate it reads the engine's "Vertical" axis (forward is throttle, back is
// brake) and "Horizontal" axis (steering).
using UnityEngine;

public class MobileCarController : CarController
{
    void FixedUpdate()
    {
        float vertical = Input.GetAxis("Vertical");
        throttleInput = Mathf.Clamp01(vertical);
        brakeInput = Mathf.Clamp01(-vertical);
        steerInput = Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 1f);
    }
}
