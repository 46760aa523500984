using UnityEngine;

/// <summary>
/// A drivable vehicle: collisions take its hit points down by the impact speed. Holds the driver
/// door, the driver model and the tools (the extinguisher prefab) the cutscenes and Extinguish use.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Truck : MonoBehaviour
{
    public float maxHitPoints = 100;

    public float HitPoints { get; private set; }

    public Transform driverDoor;

    /// <summary>
    /// A prefab or object with DriverBehavior and Animator.
    /// </summary>
    public GameObject driver;

    public Transform tools;

    void Awake()
    {
        HitPoints = maxHitPoints;
    }

    void OnCollisionEnter(Collision collision)
    {
        HitPoints = Mathf.Max(0, HitPoints - collision.relativeVelocity.magnitude);
    }
}
