using UnityEngine;

/// <summary>
/// The car's external controller (CarDynamics.Controller.external): feeds VirtualInput's axes to
/// the car physics each physics step.
/// </summary>
public class MobileControllerAdapter : CarController
{
    void FixedUpdate()
    {
        float vertical = VirtualInput.GetAxis(VirtualInput.Axis.Vertical);

        // Forward is throttle, backward is brake, both as positive amounts.
        throttleInput = Mathf.Max(0, vertical);
        brakeInput = Mathf.Max(0, -vertical);
        steerInput = VirtualInput.GetAxis(VirtualInput.Axis.Horizontal);
    }
}
