// The start of the game here: it does the engine's part (opens "Home", runs frames) and reads
// one typed command a line from standard input until the end of input or until the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Host.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Host.Execute(line, Console.Out);
        PlayerPrefs.Save();
        return 0;
    }
}
