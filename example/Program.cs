// Starts the game at scene 0 and reads commands, one a line, from the file named as the argument
// or from standard input (see README.md).
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Game game = new Game(Console.Out);
            game.Launch();
            using (TextReader commands = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
            {
                game.RunAll(commands);
            }
        }
    }
}
