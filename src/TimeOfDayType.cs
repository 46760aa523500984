/// <summary>
/// Lighting preset of a level: ids 0-5 are daytime, 6-11 evening (LevelOutController).
/// </summary>
public enum TimeOfDayType
{
    daytime,
    evening
}
