using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game: builds the scene, runs its first 10 seconds, prints the screen, then takes
    /// one command a line from standard input until quit or the end of input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("data folder: " + Application.persistentDataPath);
            Host host = new Host();
            host.Run(Host.SecondsPerCommand);
            Console.WriteLine(host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && host.Execute(line))
            {
            }
        }
    }
}
