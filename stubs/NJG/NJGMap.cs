// Stand-in for the NJG MiniMap library's NJGMap (outside library): the map of the level. Awake
// makes it the instance and finds its mini map; GenerateMap measures the world the map covers
// from the colliders of the active scene objects. Nothing is drawn.
using UnityEngine;

public class NJGMap : MonoBehaviour
{
    public static NJGMap instance;

    public NJGMiniMap miniMap;

    /// <summary>
    /// The world bounds found by the last GenerateMap.
    /// </summary>
    public Bounds bounds;

    void Awake()
    {
        instance = this;

        if (miniMap == null)
            miniMap = GetComponentInChildren<NJGMiniMap>();
    }

    public void GenerateMap()
    {
        Collider[] colliders = Object.FindObjectsOfType<Collider>();

        if (colliders.Length == 0)
        {
            bounds = new Bounds(transform.position, Vector3.zero);
        }
        else
        {
            bounds = colliders[0].bounds;
            for (int i = 1; i < colliders.Length; i++)
            {
                Bounds b = colliders[i].bounds;
                bounds.Encapsulate(b.min);
                bounds.Encapsulate(b.max);
            }
        }

        Debug.Log("NJGMap > map generated: " + bounds);
    }
}
