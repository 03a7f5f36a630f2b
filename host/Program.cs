// The console host: plays the engine's part for the game's scripts. It opens the saved settings,
// loads scene 0 (Scenes.cs), runs frames and takes typed commands, one a line, until `quit`.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scenes and Engine hold all state between commands, so Start must run before Run, which reads the
/// tables of the loaded level in Scenes.
/// </summary>
public static class Program
{
    const string Help = "commands: tap NAME, type NAME TEXT, wait SECONDS, show, quit\n";
    /// <summary>
    /// Indexed by child position in a cell: Face returns the name at the index of the cell's first
    /// active child.
    /// </summary>
    static readonly string[] faces = { "face", "idle", "hit", "miss", "selected" };

    public static void Main(string[] args)
    {
        // --prefs FILE picks the settings file; a --prefs with nothing after it is ignored, and
        // the user's application-data folder is used instead.
        int prefs = Array.IndexOf(args, "--prefs");
        Start(prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "keno", "prefs"));
        Console.Write(Help);
        // Stops at the end of input, or at a line that reads quit once trimmed.
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Console.Write(Run(line));
    }

    /// <summary>Opens the saved settings (none kept when the file is null) and loads scene 0.</summary>
    public static void Start(string prefsFile)
    {
        PlayerPrefs.Open(prefsFile);
        Engine.levels = new Action[] { Scenes.Loading, Scenes.Keno };
        Engine.LoadLevel(0);
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Run(string line)
    {
        // The line splits into at most three parts, so text after the field name keeps its spaces:
        // type Email a b gives type, Email and a b.
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        switch (words.FirstOrDefault())
        {
            case "tap" when words.Length == 2:
                return Tap(words[1]);
            case "type" when words.Length >= 2:
                if (!Scenes.fields.TryGetValue(words[1], out var field) || !field.gameObject.activeInHierarchy)
                    return words[1] + " is not a field on screen\n";
                // A type command with no text empties the field, and the frame after it lets
                // Update see the new text.
                field.text = words.Length == 3 ? words[2] : "";
                Engine.Frame();
                return "";
            // Wait rounds to whole 1/60 s frames, so wait 0.01 runs one frame and wait 0.005 runs
            // none.
            case "wait" when words.Length == 2 && double.TryParse(words[1], out double seconds):
                Engine.Wait(seconds);
                return "";
            case "show":
                return Show();
            default:
                return Help;
        }
    }

    /// <summary>What a cell of the board shows: face, idle, hit, miss or selected.</summary>
    public static string Face(GameObject cell) => faces[Enumerable.Range(0, 5).First(i => cell.transform.GetChild(i).gameObject.activeSelf)];

    /// <summary>
    /// A shown object counts as open unless it has a Button that is not interactable; with no
    /// Button, ?. yields null, which is not false.
    /// </summary>
    static bool Open(GameObject button) => button.activeInHierarchy && button.GetComponent<Button>()?.interactable != false;

    static string Tap(string name)
    {
        if (!Scenes.taps.TryGetValue(name, out var buttons)) return "no button " + name + " in this scene\n";
        // Several buttons can share a name, such as the five Speed buttons; the first one that is
        // shown and interactable gets the click.
        var shown = buttons.Where(b => b.button.activeInHierarchy).ToList();
        if (shown.Count == 0) return name + " is not on screen\n";
        if (!shown.Any(b => Open(b.button))) return name + " is not interactable now\n";
        shown.First(b => Open(b.button)).onClick();
        Engine.Frame();
        return "";
    }

    static string Show()
    {
        var text = new StringBuilder();
        var controller = GameController.instance;
        bool board = controller != null && controller.buttonParent.activeInHierarchy;
        text.AppendLine("on screen: " + string.Join(", ", Scenes.screens.Where(s => s.activeInHierarchy).Select(s => s.name)));
        // Lists the shown texts, except those whose parent carries a Button_Controller, which are
        // the numbers on the cells.
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null && o.transform.parent?.GetComponent<Button_Controller>() == null))
            text.AppendLine("  " + o.name + ": " + o.GetComponent<Text>().text.Replace("\n", " | "));
        foreach (var f in Scenes.fields.Values.Where(f => f.gameObject.activeInHierarchy))
            text.AppendLine("  " + f.name + " [" + f.text + "]");
        // Keys that start with a digit are cells; they are summed up as 1-80 when cell 1 is open.
        text.AppendLine("taps: " + string.Join(" ", Scenes.taps.Where(t => !char.IsDigit(t.Key[0]) && t.Value.Any(b => Open(b.button))).Select(t => t.Key))
            + (board && Open(controller.AllButtonList[0]) ? " and the cells 1-80" : ""));
        for (int row = 0; board && row < 8; row++)
            text.AppendLine(string.Join(" ", controller.AllButtonList.Skip(row * 10).Take(10).Select(cell =>
                $"{cell.name.Split('_')[1],2}:{Face(cell),-8}")).TrimEnd());
        return text.ToString();
    }
}
