using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host, with PlayerPrefs as the game leaves them, and reads the screen it prints.
public static class Play
{
    /// <summary>
    /// Takes all console output (sounds, ads, logs); it is shared by every test, as PlayerPrefs.txt
    /// is, so tests must not run in parallel.
    /// </summary>
    private static readonly StringWriter output = new StringWriter();

    static Play()
    {
        Console.SetOut(Play.output);
    }

    // prefs: "Key=number ..."; board: the saved board's rows, top row first, '.' for an empty cell.
    public static GameHost Host(string prefs, params string[] board)
    {
        PlayerPrefs.DeleteAll();
        foreach (string pref in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            PlayerPrefs.SetInt(pref.Split('=')[0], int.Parse(pref.Split('=')[1]));
        }
        if (board.Length > 0)
        {
            // DataMap lists the bottom row first, so rows are reversed: "0011","...." gives "-1 -1
            // -1 -1 0 0 1 1".
            PlayerPrefs.SetString("DataMap", string.Join(" ", board.Reverse().SelectMany(row => row.Select(cell => cell == '.' ? "-1" : cell.ToString()))));
        }
        Play.Said();
        return new GameHost();
    }

    // What the game wrote (sounds, ads, log lines) since the last call.
    public static string Said()
    {
        string said = Play.output.ToString();
        Play.output.GetStringBuilder().Clear();
        return said;
    }

    public static string Row(string screen, int row)
    {
        return Play.BoardLines(screen).First(line => line.StartsWith(row.ToString().PadLeft(4) + " ")).Substring(5);
    }

    // The board's kinds, top row first, rows joined by '|', marks left out.
    public static string Board(string screen)
    {
        // The middle of each three-character cell is its kind: "(6)" and " 6 " both give 6.
        return string.Join("|", Play.BoardLines(screen).Select(line => string.Concat(line.Substring(5).Where((c, i) => i % 3 == 1))));
    }

    // The places of the blinking items, as "ROW COL".
    public static List<string> Blinking(string screen)
    {
        return Play.BoardLines(screen).SelectMany(line => Enumerable.Range(0, (line.Length - 5) / 3)
            .Where(i => line[5 + i * 3] == '(').Select(i => line.Substring(0, 4).Trim() + " " + (i + 1))).ToList();
    }

    public static int Number(string screen, string label)
    {
        return int.Parse(Regex.Match(screen, label + " (\\d+)").Groups[1].Value);
    }

    private static IEnumerable<string> BoardLines(string screen)
    {
        // Board lines: a four-character row number, a space, then a cell opening with a space, '('
        // or '['.
        return screen.Split('\n').Where(line => Regex.IsMatch(line, "^[ \\d]{3}\\d [ (\\[]"));
    }
}
