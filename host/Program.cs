/*
 * Runs the game host as a console loop: it prints the first screen, then runs one command for each
 * non-blank input line and prints any message and the new screen. The first word picks the
 * command. Anything that is not button or click is read as a number of seconds followed by the
 * keys to hold. Input ends at end of stream or once the game quits.
 */
using System;
using System.Globalization;
using System.Linq;

namespace ZentaVia.Games.Belter.Host
{
    /// <summary>
    /// Reads one command a line from standard input and prints the screen after each:
    /// SECONDS [KEY ...], button LABEL, click X Y.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var host = new GameHost();
            Console.Write(host.Screen());
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                // Repeated spaces collapse, so "button  New  Game" presses "New Game".
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                string message;
                try
                {
                    message = words[0] switch
                    {
                        "button" => host.Press(string.Join(' ', words.Skip(1))),
                        "click" => host.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)),
                        _ => Run(host, float.Parse(words[0], CultureInfo.InvariantCulture), words.Skip(1).ToArray()),
                    };
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is IndexOutOfRangeException)
                {
                    // Only bad input and an unknown scene are caught here; any other exception
                    // ends the program.
                    message = $"{ex.Message}; commands: SECONDS [KEY ...] | button LABEL | click X Y";
                }
                if (message != null) Console.WriteLine(message);
                // No screen is printed after quitting, since the loop ends at its next check.
                if (!host.Quit) Console.Write(host.Screen());
            }
        }

        /// <summary>
        /// Wraps the void Run so the switch expression has a string arm; null means there is
        /// nothing to print.
        /// </summary>
        static string Run(GameHost host, float seconds, string[] keys)
        {
            host.Run(seconds, keys);
            return null;
        }
    }
}
