// The host: starts the game in the stand-in player (Unity would load the scene holding GameMain)
// and takes typed commands, one a line, from standard input. See README.md.
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Printed for an unknown command, and also for a known one whose arguments do not parse,
    /// because those cases break out of the switch.
    /// </summary>
    const string Usage = "commands: wait S | click PATH [WORDS] | tap PATH X Y | screen | pause | resume | # comment (a PATH with spaces in quotes)";

    static void Main()
    {
        new GameObject("GameMain").AddComponent<GameMain>();
        Player.Step(Player.FrameTime);

        string line;
        // The loop ends at end of input, when ReadLine returns null, or once Player.Quitting is
        // true; Quitting is checked before each read.
        while (!Player.Quitting && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and # comments are skipped without being echoed. Every other line is
            // echoed with "> " so its output can be matched to it.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Run(line);
        }
    }

    static void Run(string line)
    {
        // A null separator splits on whitespace, and a count of 2 keeps everything after the first
        // word intact. For example, "click Main/Ok Yes" gives cmd "click" and rest "Main/Ok Yes".
        // The line is trimmed and non-empty, so parts[0] exists.
        string[] parts = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        string cmd = parts[0];
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (cmd)
        {
            case "wait":
                float seconds;
                // The invariant culture makes "0.5" parse the same on every locale.
                if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Player.Run(seconds);
                    return;
                }
                break;
            case "click":
                string words;
                string path = TakePath(rest, out words);
                if (path.Length > 0)
                {
                    // Surrounding quotes are stripped from the words, and empty words are passed
                    // as null.
                    if (!Player.Click(path, words.Length > 0 ? words.Trim('"') : null))
                    {
                        Console.WriteLine("nothing to click at " + path);
                    }
                    return;
                }
                break;
            case "tap":
                // The last two words are the point, so the path may hold spaces.
                string[] t = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                float x, y;
                // At least three words are needed: one for the path plus x and y. For example, tap
                // "Main Window" 10 20 rejoins "Main and Window" into Main Window. Runs of spaces
                // inside the path collapse to one.
                if (t.Length >= 3
                    && float.TryParse(t[t.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(t[t.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    string tapPath = string.Join(" ", t, 0, t.Length - 2).Trim('"');
                    if (!Player.Tap(tapPath, x, y))
                    {
                        Console.WriteLine("nothing to tap at " + tapPath);
                    }
                    return;
                }
                break;
            case "screen":
                Console.Write(Player.Screen());
                return;
            case "pause":
                Player.Pause(true);
                return;
            case "resume":
                Player.Pause(false);
                return;
        }
        Console.WriteLine(Usage);
    }

    /// <summary>
    /// The first word of S, or a "quoted path" that holds spaces; the rest goes to words.
    /// </summary>
    static string TakePath(string s, out string words)
    {
        // For "\"A B\" hi", end is 4, path is "A B", end moves past the quote to 5, and words is
        // "hi". An empty s or a lone quote gives an empty path, which Run answers with the usage
        // text.
        int end;
        string path;
        if (s.StartsWith("\""))
        {
            end = s.IndexOf('"', 1);
            if (end < 0) end = s.Length;
            path = s.Substring(1, end - 1);
            end = Math.Min(end + 1, s.Length);
        }
        else
        {
            end = s.IndexOf(' ');
            if (end < 0) end = s.Length;
            path = s.Substring(0, end);
        }
        words = s.Substring(end).Trim();
        return path;
    }
}
