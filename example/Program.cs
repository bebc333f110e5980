using System;
using UnityEngine;

/// <summary>
/// Starts the game's scene, then reads one command a line from standard input and prints what the
/// screen shows after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        Console.Write(host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            host.Run(line);
            Console.Write(host.Screen());
        }
        // The engine writes the player's prefs when the application quits.
        PlayerPrefs.Save();
    }
}
