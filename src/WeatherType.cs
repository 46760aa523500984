/// <summary>
/// Weather of a level (LevelInfo.weather); values are serialized as integers, append new members last.
/// </summary>
public enum WeatherType
{
    Clear,
    Rain,
    Snow,
    Fog
}
