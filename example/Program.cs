using System;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. Loads scene 0, then runs the commands typed on standard
/// input, a frame after each; PlayerPrefs are kept in playerprefs.txt between runs.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Start("playerprefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line))
        {
        }
        PlayerPrefs.Save();
    }
}
