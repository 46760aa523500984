/*
 * Keeps a UILabel showing one stored preference, formatted into the label's own text when no
 * format is set, and redrawn whenever that key changes.
 */
using UnityEngine;


[RequireComponent(typeof(UILabel))]

public class BindPrefString : MonoBehaviour 
{
	public PlayerPrefsExt.PrefKeys bindedKey; 
	public string textFormat;

	private UILabel label;

	void Start()
	{
		label = GetComponent<UILabel>();

		if(textFormat == string.Empty)
			textFormat = label.text;

		PlayerPrefsExt.onPrefChanged += HandleonPrefChanged;
		UpdateText();
	}

	void OnDestroy()
	{
		// The event is static, so without this it would keep calling into the destroyed label.
		PlayerPrefsExt.onPrefChanged -= HandleonPrefChanged;
	}

	void HandleonPrefChanged (PlayerPrefsExt.PrefKeys key, string newValue)
	{
		if (key == bindedKey)
		{
			UpdateText();
		}
	}

	void UpdateText()
	{
		string str = PlayerPrefsExt.Get<string>(bindedKey, "Workshop");
		label.text = string.Format (textFormat, str);
	}
}
