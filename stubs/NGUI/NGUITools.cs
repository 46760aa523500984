// Stand-in for NGUI's NGUITools (outside library): the two helpers the scripts use, adding an
// instance of a prefab under a UI object and finding the camera that draws a layer.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Instantiates prefab (keeping its name) under parent, with zero local position, no local
    /// rotation, unit scale and the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate<GameObject>(prefab);
        go.name = prefab.name;

        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }

        return go;
    }

    /// <summary>
    /// The first active, enabled camera whose culling mask contains the layer, or null.
    /// </summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;

        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if (cam.isActiveAndEnabled && (cam.cullingMask & mask) != 0)
                return cam;
        }

        return null;
    }
}
