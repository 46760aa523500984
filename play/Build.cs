using UnityEngine;

/// <summary>
/// Small makers for scene objects. All art is a blank placeholder: an object with a MeshRenderer,
/// and a BoxCollider of a size where it is solid, with its pivot at its base.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Prop(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Obj(name, parent, x, y, z);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger = false)
    {
        GameObject go = Prop(name, parent, position.x, position.y, position.z);
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = new Vector3(0, size.y / 2, 0);
        box.isTrigger = trigger;
        return go;
    }

    public static UILabel Label(string name, Transform parent, string text = "")
    {
        var label = Obj(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>A screen of a UIManager: its object starts hidden.</summary>
    public static ToggleObject Screen(ToggleUIObjectsEnum type, Transform parent)
    {
        GameObject go = Obj(type.ToString(), parent);
        go.SetActive(false);
        return new ToggleObject { screenType = type, stateOn = go };
    }

    public static BindPrefString Bound(string name, Transform parent, PlayerPrefsExt.PrefKeys key, string format)
    {
        var bound = Obj(name, parent).AddComponent<BindPrefString>();
        bound.bindedKey = key;
        bound.textFormat = format;
        return bound;
    }

    public static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
