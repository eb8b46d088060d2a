using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts at the scene given (the game's first scene by default) and runs one typed command a
    /// line until the input ends or the game quits.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Commands.Start(args.Length > 0 ? args[0] : "SceneMainMenu");
            string line;
            while (!Application.isQuitting && (line = Console.ReadLine()) != null)
                Commands.Run(line);
            return 0;
        }
    }
}
