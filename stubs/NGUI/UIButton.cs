// Stand-in for NGUI's UIButton (outside library): while the object is pressed its UITexture is
// tinted with the `pressed` colour; on release (or when the button is disabled while held) the
// texture gets back the colour it had before the press.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public Color pressed = Color.gray;

    private UITexture _tinted;
    private Color _colorBeforePress;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (_tinted != null)
                return; // already held: keep the colour saved at the first press

            UITexture texture = GetComponent<UITexture>();
            if (texture == null)
                return;

            _tinted = texture;
            _colorBeforePress = texture.color;
            texture.color = pressed;
        }
        else
        {
            Restore();
        }
    }

    void OnDisable()
    {
        Restore();
    }

    private void Restore()
    {
        if (_tinted != null)
            _tinted.color = _colorBeforePress;
        _tinted = null;
    }
}
