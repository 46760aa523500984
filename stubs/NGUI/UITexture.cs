// Stand-in for NGUI's UITexture (outside library): a widget whose tint colour the buttons change.
using UnityEngine;

public class UITexture : UIWidget
{
    public Color color = Color.white;
}
