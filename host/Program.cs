using System;

namespace TeltaNix.Host
{
    /// <summary>
    /// Starts a game and hands it the typed commands, one a line, until quit or the end of input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 || !Game.Start(args[0]))
            {
                Console.WriteLine("Usage: dotnet run --project host -- stars|stars2");
                return 1;
            }

            for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            {
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                Game.Command(line);
            }
            return 0;
        }
    }
}
