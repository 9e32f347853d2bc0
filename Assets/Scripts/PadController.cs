using UnityEngine;

public enum ControllerButtons { Back, LB, START }

/// <summary>
/// LEFTSTICK_X and LeftAnalogX are the same stick under two names.
/// </summary>
public enum ControllerAnalogs { LEFTSTICK_X, LeftAnalogX = LEFTSTICK_X }

/// <summary>
/// A game pad, read through Unity's Input: each button is a joystick key (in ControllerButtons
/// order) and the left stick is an input axis.
/// </summary>
[System.Serializable]
public class PadController : MonoBehaviour
{
	public KeyCode[] buttons = { KeyCode.JoystickButton6, KeyCode.JoystickButton4, KeyCode.JoystickButton7 };
	public string[] axes = { "Horizontal" };

	public virtual bool isPressed(ControllerButtons button)
	{
		return Input.GetKeyDown(buttons[(int)button]);
	}

	public virtual float getAnalog(ControllerAnalogs analog)
	{
		return Input.GetAxis(axes[(int)analog]);
	}
}
