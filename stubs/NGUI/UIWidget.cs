// Stand-in for NGUI's UIWidget (outside library): the base of the UI elements, with the size the
// scripts read (TouchJoystick takes its radius from the width). Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
}
