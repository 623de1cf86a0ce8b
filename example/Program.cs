/*
 * The start: boots build scene 0 as Unity's player does, then reads commands, one a line, from
 * standard input (typed or piped) and prints the game's log as it goes. See README for the commands.
 */
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            App.Boot(args.Length > 0 ? args[0] : null);
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (!Commands.Run(line)) break;
            }
            return 0;
        }
    }
}
