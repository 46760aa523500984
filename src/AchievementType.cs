/// <summary>
/// Four achievement categories with implicit values 0 to 3, in declaration order.
/// </summary>
public enum AchievementType
{
	Country,
	Winter,
	Medieval,
	Halloween
}
