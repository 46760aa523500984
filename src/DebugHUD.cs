using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the latest debug text per key, for a debug overlay to read.
/// </summary>
public class DebugHUD : MonoBehaviour
{
    private static Dictionary<string, string> _lines = new Dictionary<string, string>();

    public static void Log(string key, string text)
    {
        _lines[key] = text;
    }
}
