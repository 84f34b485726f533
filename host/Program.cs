using System;

namespace Host
{
    /// <summary>
    /// dotnet run --project host -- [first scene]: loads the scene, then reads input lines from
    /// standard input (or the file given as second argument) and prints what the game shows.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var player = new Player(Console.WriteLine);
            player.Start(args.Length > 0 ? args[0] : "Disclaimer");
            var input = args.Length > 1 ? new System.IO.StreamReader(args[1]) : Console.In;
            string line;
            while (!player.Ended && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                try { player.Do(line); }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
                {
                    Console.WriteLine("[host] " + e.Message);
                }
            }
            return 0;
        }
    }
}
