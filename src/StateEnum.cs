/// <summary>
/// The GameRoot states; Unity serializes enum fields as integers, so append new members last.
/// </summary>
public enum StateEnum
{
    MenuState,
    GameState,
    NonPlayableState
}
