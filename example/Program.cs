/*
 * Points Host.BuildScene at Scenes.Build so that each scene load constructs its objects, and moves
 * time only through Host.Advance. Each command finds an active object by name, then invokes its
 * event or sets its value. One frame then runs, and PrintChanges compares the visible texts with
 * _shown and _board, the only state kept between commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game as Unity would: loads scene 0, builds each scene asked for, runs the frame
/// clock and takes a player's input as lines: click NAME [N], type NAME TEXT, pick NAME VALUE,
/// wait SECONDS, quit. After each line it prints the texts that changed and the open board.
/// </summary>
public static class Program
{
    static Dictionary<Text, string> _shown = new Dictionary<Text, string>();
    /// <summary>
    /// The last board printed, or empty. A board prints once, and prints again only after it
    /// changes or after it closes and reopens.
    /// </summary>
    static string _board = "";

    public static void Main()
    {
        // Set before the first LoadScene so that scene 0 is already built through Scenes.Build.
        Host.BuildScene = Scenes.Build;
        SceneManager.LoadScene(0);
        Host.Advance(1);
        PrintChanges();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into at most two parts: for "type NameField Ann Lee", rest is "NameField Ann
            // Lee".
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string rest = words.Length > 1 ? words[1] : "";
            try
            {
                switch (words[0])
                {
                    case "quit": return;
                    case "wait": Host.Advance(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                    case "click": Click(rest); break;
                    case "type": Type(rest); break;
                    case "pick": Pick(rest); break;
                    default: Console.WriteLine("? click NAME [N] | type NAME TEXT | pick NAME VALUE | wait SECONDS | quit"); continue;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                // Find reports an unknown name as an ArgumentException, and Parse reports a bad
                // number as a FormatException. Like an unknown command, both skip the frame and
                // the print.
                Console.WriteLine("? " + e.Message);
                continue;
            }
            // wait has already advanced time. Every other command runs one frame so that the
            // handlers' follow-up work shows in this print.
            if (words[0] != "wait") Host.Advance(Host.FrameTime);
            PrintChanges();
        }
    }

    /// <summary>The active object of that name; with N, the Nth of that name.</summary>
    static GameObject Find(string name, int n = 1)
    {
        List<GameObject> found = Host.Objects.Where(g => g.activeInHierarchy && g.name == name).ToList();
        if (found.Count < n) throw new ArgumentException("nothing named " + name + " on screen");
        // The newest board lies on top.
        return name == "Ok" || name == "Cancel" || name == "Later" ? found[found.Count - n] : found[n - 1];
    }

    static void Click(string rest)
    {
        // The lazy name stops before an optional trailing space and number: "GoiY3" is the object
        // GoiY3, and "Ok 2" is the second Ok.
        Match m = Regex.Match(rest, @"^(.+?)(?: (\d+))?$");
        Find(m.Groups[1].Value, m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 1).GetComponent<Button>().onClick.Invoke();
    }

    static void Type(string rest)
    {
        string[] parts = rest.Split(' ', 2);
        Find(parts[0]).GetComponent<InputField>().text = parts.Length > 1 ? parts[1] : "";
    }

    static void Pick(string rest)
    {
        string[] parts = rest.Split(' ', 2);
        GameObject obj = Find(parts[0]);
        string value = parts.Length > 1 ? parts[1] : "";
        // Tried as a toggle, then a slider, then a dropdown. Only "on", "true" or "1" turn a
        // toggle on, and a dropdown takes an option index.
        if (Has<Toggle>(obj)) obj.GetComponent<Toggle>().isOn = value == "on" || value == "true" || value == "1";
        else if (Has<Slider>(obj)) obj.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
        else obj.GetComponent<Dropdown>().value = int.Parse(value);
    }

    /// <summary>Whether the object holds that control, without adding one.</summary>
    static bool Has<T>(GameObject obj) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Any(c => ((Component)c).gameObject == obj);
    }

    /// <summary>A text's name, with its seat when it has one, as "Player2/ChipText".</summary>
    static string Label(Text text)
    {
        string label = text.name;
        // The nearest ancestor named Player plus digits gives the seat. The same seat in different
        // PlayersN groups gives the same label.
        for (Transform t = text.transform.parent; t != null; t = t.parent)
        {
            if (Regex.IsMatch(t.name, @"^Player\d+$")) return t.name + "/" + label;
        }
        return label;
    }

    static bool OnBoard(Component c)
    {
        for (Transform t = c.transform; t != null; t = t.parent) if (t.name == "NotiBoard") return true;
        return false;
    }

    public static void PrintChanges()
    {
        Dictionary<Text, string> shown = new Dictionary<Text, string>();
        // Board texts are left to BoardText. A Text that went empty drops out of _shown, so
        // showing the same text again prints it again.
        foreach (Text text in UnityEngine.Object.FindObjectsOfType(typeof(Text)).Cast<Text>().Where(t => t.text != "" && !OnBoard(t)))
        {
            shown[text] = text.text;
            if (!_shown.TryGetValue(text, out string old) || old != text.text) Console.WriteLine(Label(text) + ": " + text.text);
        }
        _shown = shown;

        // Takes the last active board in Host.Objects, the same choice Find makes for Ok, Cancel
        // and Later.
        GameObject board = Host.Objects.LastOrDefault(g => g.name == "NotiBoard" && g.activeInHierarchy);
        string now = board == null ? "" : BoardText(board);
        if (now != _board && now != "") Console.WriteLine(now);
        _board = now;
    }

    static string BoardText(GameObject board)
    {
        string title = "", text = "", buttons = "";
        foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)).Cast<Text>().Where(t => t.transform.parent == board.transform))
        {
            if (t.name == "NotiTitle") title = t.text;
            else if (t.name == "NotiText") text = t.text;
            else buttons += " [" + t.name + ": " + t.text + "]";
        }
        // Only direct children count. A board with one Ok button prints as "== Notification ==",
        // then its text, then "[Ok: Ok]".
        return "== " + title + " ==\n" + text + "\n" + buttons.Trim();
    }
}
