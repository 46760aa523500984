/// <summary>
/// The menu's UIManager: the screens MenuState switches between.
/// </summary>
public class MenuUI : UIManager
{
}
