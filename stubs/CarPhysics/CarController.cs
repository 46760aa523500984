// Stand-in for the car physics package's CarController (outside library): the base of the car's
// input sources. A controller writes throttle (0..1), brake (0..1) and steering (-1..1); CarDynamics
// reads them from the controller it is set to use.
using UnityEngine;

public class CarController : MonoBehaviour
{
    public float throttleInput;
    public float brakeInput;
    public float steerInput;
}
