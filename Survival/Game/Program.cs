/*
 * Builds the scene, runs one frame and prints the visible texts before reading any input. Each
 * non-blank line is echoed, run, and followed by one frame and a fresh print, even when the
 * command failed. The loop ends at end of input.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// The host: does the engine's part for the game scene and reads "tap &lt;path&gt;", "drag &lt;path&gt; &lt;dx&gt; &lt;dy&gt;"
    /// and "wait &lt;seconds&gt;" lines; after each it runs a frame and prints the texts shown.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            SceneBuilder.Build();
            EngineHost.Step();
            PrintTexts();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Blank or all-space lines are skipped with no echo and no frame.
                if (words.Length == 0)
                {
                    continue;
                }

                Console.WriteLine("> " + line);
                try
                {
                    Run(words);
                }
                catch (Exception e)
                {
                    // Missing arguments and bad numbers are reported here. For example, "drag HUD"
                    // throws on words[2]. The frame below still runs.
                    Console.WriteLine("Error: " + e.Message);
                }

                EngineHost.Step();
                PrintTexts();
            }
        }

        private static void Run(string[] words)
        {
            switch (words[0])
            {
                case "tap":
                    EngineHost.Tap(words[1]);
                    break;
                case "drag":
                    EngineHost.Drag(words[1], Number(words[2]), Number(words[3]));
                    break;
                case "wait":
                    EngineHost.Wait(Number(words[1]));
                    break;
                default:
                    // Unknown words only print this usage line, and a frame still follows.
                    Console.WriteLine("Commands: tap <path>, drag <path> <dx> <dy>, wait <seconds>");
                    break;
            }
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same under every system locale, while "0,5"
        /// throws.
        /// </summary>
        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        private static void PrintTexts()
        {
            // FindObjectsOfType returns components on active objects only, so texts inside
            // inactive windows are not printed until the windows are opened.
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
            {
                Console.WriteLine("  " + PathOf(text.transform) + ": " + text.text);
            }
        }

        /// <summary>
        /// Recurses up to the root and joins names with slashes, for example
        /// "HUD/SwimTo/_wait/Label".
        /// </summary>
        private static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
