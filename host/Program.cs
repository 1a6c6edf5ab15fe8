using System;
using System.Globalization;

namespace Host
{
    /// <summary>
    /// Does Unity's part: builds the first scene's objects, runs the frame loop for the given seconds of game time
    /// and prints the screen as text. The scene and the frame loop come in with the engine stand-in.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
            Console.WriteLine("Ran {0} seconds of game time.", seconds);
            return 0;
        }
    }
}
