/// <summary>
/// Nineteen UI object identifiers numbered 0 to 18; StartScreen is 0 and thus the default, while
/// Empty is just another member.
/// </summary>
public enum ToggleUIObjectsEnum
{
	StartScreen,
	LocationSelect,
	GoProScreen,
	GameScreen,
	Pause,
	GameOverScreen,
	Dashboard,
	Empty,
	Summer,
	Winter,
	Settings,
	Loading,
	BackupSelect,
	Briefing,
	Investigation,
	Observation,
	Showroom,
	PurchaseConfirmScreen,
	ConfirmWatchVideoScreen
}
