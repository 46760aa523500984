using System;
using UnityEngine;

/// <summary>
/// The start program: does the Unity player's part. It registers the scene builders, loads scene 0
/// and runs the typed commands of standard input against the frame loop, printing the game's log.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        EngineHost.Start();
        EngineHost.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
            Commands.Run(line);
    }
}
