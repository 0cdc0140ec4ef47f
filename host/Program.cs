// The host example: registers the scenes, starts the player at IntroScene and runs the commands read
// from standard input, one a line, until `quit` or the end of the input (which quits the player too).
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Player.Start("IntroScene");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
            if (Commands.QuitRequested)
            {
                return;
            }
        }
        Player.Quit();
    }
}
