/*
 * A serializable per-level record in which timeLimit defaults to 120 and difficult to Medium when
 * a level leaves them unset.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelInfo
{
	public int id;

	public string name;

	public int score;

	public bool complete;

	public int scene;

	public WeatherType weather;

	public float timeLimit = 120f;

	public DifficultType difficult = DifficultType.Medium;
}
