using UnityEngine;

/// <summary>
/// A runner: when enabled, sends its AstarAI fleeDistance further away from the player.
/// </summary>
public class PedestrianAI : MonoBehaviour
{
    public float fleeDistance = 30;

    void OnEnable()
    {
        if (GameRoot.instance == null || GameRoot.instance.player == null)
            return;

        Vector3 playerPosition = GameRoot.Player.position;
        Vector3 away = transform.position - playerPosition;
        away.y = 0;

        // Standing on the player gives no direction, so it runs along its own forward.
        if (away.sqrMagnitude < 0.0001f)
        {
            away = new Vector3(transform.forward.x, 0, transform.forward.z);
        }

        Vector3 flee = transform.position + away.normalized * fleeDistance;
        flee.y = transform.position.y;

        GetComponent<AstarAI>().targetPosition = flee;
    }
}
