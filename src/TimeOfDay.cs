/*
 * Serializable lighting preset pairing a time-of-day kind with colors and a skybox.
 */
using System;
using UnityEngine;

[Serializable]
public class TimeOfDay
{
	public TimeOfDayType type;

	public Color ambientLightColor;

	public Color fogColor;

	public Color directionLightColor;

	public Material skyBox;
}
