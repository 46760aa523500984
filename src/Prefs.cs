/*
 * Holds public string names for levels, courses, vehicles, cars, scores, statuses, star ratings
 * and an unlockable truck.
 */
using UnityEngine;

public class Prefs {

#region Public constants

	/// <summary>
	/// These are static fields, not const, so any code can reassign them at run time.
	/// </summary>
	public static string LEVEL = "Level";
	public static string COURSE = "Course";
	public static string VEHICLE = "Vehicle";
	public static string CAR = "Car";
	public static string SCORE = "Score";
	public static string STATUS = "Status";
	public static string STAR = "STAR";
	public static string UNLOCKABLE_TRUCK = "Unlockable truck";
	public static string TOTAL_SCORE = "Total score";

	public static string ONE_STAR = "ONE_STAR";
	public static string TWO_STAR = "TWO_STAR";
	public static string THREE_STAR = "THREE_STAR";

#endregion
}
