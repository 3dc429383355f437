/*
 * The start: plays Unity's part for this game. It launches the engine stand-in, builds the scene,
 * runs frames on game time and turns typed commands into taps, drags and key presses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const string Commands = "commands: show | click NAME | drag FROM TO | key KEY | wait SECONDS | quit";
    static bool quit;
    static GameObject held;

    static Host()
    {
        Application.quitting += () => quit = true;
    }

    /// <summary>True once the game has quit: the host ends.</summary>
    public static bool Done => quit;

    public static void Main()
    {
        Launch();
        Console.WriteLine(Commands);
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Run(line);
    }

    public static void Launch()
    {
        quit = false;
        Engine.Launch();
        Scene.Build();
        Engine.EndLoad();
        Wait(1);
    }

    /// <summary>Runs one typed command, then lets about a second of game time pass.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "show" && words.Length == 1)
            foreach (var text in Show()) Engine.Log(text);
        else if (words[0] == "click" && words.Length == 2)
        {
            var target = GameObject.Find(words[1]);
            if (target == null || !Engine.Click(target)) Engine.Log("cannot click " + words[1]);
        }
        else if (words[0] == "drag" && words.Length == 3)
        {
            if (Hold(words[1], words[2])) Release();
        }
        else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key))
        {
            Engine.PressKey(key);
            Engine.Frame();
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            Wait(seconds);
        else if (words[0] == "quit" && words.Length == 1)
            Application.Quit();
        else
        {
            Engine.Log(Commands);
            return;
        }
        Wait(1);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0, frames = (int)Math.Round(seconds * 60); i < frames && !quit; i++) Engine.Frame();
    }

    /// <summary>What a person would see: each Text on an object active in the hierarchy with no
    /// zero scale above it, as path: text, and the GUI label.</summary>
    public static List<string> Show()
    {
        var lines = new List<string>();
        foreach (var root in new List<GameObject>(Engine.Roots)) Visit(root, root.name, lines);
        foreach (var label in Engine.GuiLabels) lines.Add("GUI: " + label);
        return lines;
    }

    static void Visit(GameObject g, string path, List<string> lines)
    {
        var scale = g.transform.localScale;
        if (!g.activeInHierarchy || scale.x == 0 || scale.y == 0) return;
        var text = g.GetComponent<Text>();
        if (text != null && text.enabled && text.text != "") lines.Add(path + ": " + text.text.Replace("\n", " "));
        for (int i = 0; i < g.transform.childCount; i++)
        {
            var child = g.transform.GetChild(i).gameObject;
            Visit(child, path + "/" + child.name, lines);
        }
    }

    // A grid cell 1-12 by name, else any active object, such as Exile1 or ReBack.
    static GameObject Slot(string name)
    {
        var group = GameObject.Find("PandaGroup");
        var cell = group == null ? null : group.transform.Find(name);
        return cell != null ? cell.gameObject : GameObject.Find(name);
    }

    /// <summary>Picks up the panda in slot FROM and holds it over TO until a trigger step passes.</summary>
    public static bool Hold(string from, string to)
    {
        var slot = Slot(from);
        if (slot == null || slot.transform.childCount == 0)
        {
            Engine.Log("no panda in " + from);
            return false;
        }
        held = slot.transform.GetChild(0).gameObject;
        Engine.Drag(held, held.transform.position);
        Engine.Frame();
        var target = Slot(to);
        if (target == null) Engine.Log("no " + to + ": the panda goes back");
        Engine.Drag(held, target == null ? held.transform.position : target.transform.position);
        for (int steps = Engine.FixedSteps; Engine.FixedSteps == steps;) Engine.Frame();
        return true;
    }

    public static void Release() => Engine.EndDrag(held);
}
