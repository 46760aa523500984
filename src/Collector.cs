using UnityEngine;

/// <summary>
/// Marks what collects destroyables (the security car that catches runners): a Destroyable
/// touching it is collected instead of damaged.
/// </summary>
public class Collector : MonoBehaviour
{
}
