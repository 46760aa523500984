/*
 * Shared input store that controller components write to and game code reads, so keyboard,
 * on-screen buttons and joystick feed the same values. One instance is created on first use and
 * holds one float per Axis plus a held flag and a down flag per Button, each indexed by the enum's
 * numeric value. Setting playerInput to false makes GetAxis return 0 without clearing the stored
 * values; buttons are unaffected.
 */
using UnityEngine;

public class VirtualInput
{
    public static bool playerInput = true;

	public enum Axis { Vertical, Horizontal }
    public enum Button { Left, Right, Siren, FirstPersonView}

    static VirtualInput _instance = null;

    static VirtualInput instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new VirtualInput();
            }
            return _instance;
        }
    }

	private float[] axisData;
	private bool[] buttonData;
	private bool[] buttonDownData;
	private int axisCount;
	private int buttonCount;

	private VirtualInput()
	{
		// The arrays are sized from the enum member counts, so adding an enum member grows them
		// with no other change.
		axisCount = System.Enum.GetValues(typeof(Axis)).Length;
		axisData = new float[axisCount];
		for (int i = 0; i < axisCount; i++)
		{
			axisData[i] = 0;
		}
		buttonCount = System.Enum.GetValues(typeof(Button)).Length;
		buttonData = new bool[buttonCount];
		buttonDownData = new bool[buttonCount];
		for (int i = 0; i < buttonCount; i++)
		{
			buttonData[i] = false;
			buttonDownData[i] = false;
		}
	}


	void Update()
	{
		for (int i = 0; i < buttonCount; i++)
		{
			if (buttonDownData[i] == false)
			{
				if (buttonData[i] == true)
					buttonDownData[i] = true;
			}
		}
	}

	void LateUpdate()
	{
		for (int i = 0; i < buttonCount; i++)
			buttonDownData[i] = false;
	}

    public static float GetAxis(Axis axis)
    {
        if (!playerInput) return 0;
        return instance.axisData[(int)axis];
    }
    public static void SetAxis(Axis axis, float value)
    {
        instance.axisData[(int)axis] = value;
    }
    public static bool GetButton(Button button)
    {
        return instance.buttonData[(int)button];
    }

    /// <summary>
    /// Returns the down flag last written through SetButtonDown; SetButton does not change it.
    /// </summary>
    public static bool GetButtonDown(Button button)
    {
        return instance.buttonDownData[(int)button];
    }
    public static void SetButton(Button button, bool value)
    {
        instance.buttonData[(int)button] = value;
    }

    public static void SetButtonDown(Button button, bool value)
    {
        instance.buttonDownData[(int)button] = value;
    }



}
