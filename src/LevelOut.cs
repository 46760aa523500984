/*
 * Pairs a level's info with the Factory that spawns its objects.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelOut
{
    public LevelInfo info;

    public Factory factory;
}
