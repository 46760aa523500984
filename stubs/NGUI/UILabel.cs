// Stand-in for NGUI's UILabel (outside library): a widget that holds the text it would show.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
}
