// The start: lists the build list, loads the first scene and runs a frame of 1/60 s for each line
// of standard input, with the keys, mouse and gamepad that the line names (see README).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.InputSystem;

public static class Program
{
    public static void Main()
    {
        for (int i = 0; i < Level.Scenes.Length; i++) Console.WriteLine($"scene {i}: {Level.Scenes[i].name}");
        Engine.Start(Level.Scenes);
        string line;
        while (Engine.Running && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 1 && words[0] == "show") { Engine.Show(); continue; }
            int frames = 1, start = 0;
            if (words.Length > 0 && int.TryParse(words[0], out frames)) start = 1; else frames = 1;
            Press(words[start..]);
            for (int f = 0; f < frames && Engine.Running; f++) Engine.Frame();
        }
    }

    /// <summary>Sets what is held for the coming frames: keys by their Input System names, mouse=X,Y, click, pad, rstick=X,Y, rtrigger.</summary>
    public static void Press(params string[] words)
    {
        Devices.Keys.Clear();
        Devices.LeftButton = Devices.PadConnected = Devices.RightTrigger = false;
        Devices.RightStick = Vector2.zero;
        foreach (var word in words)
        {
            var parts = word.Split('=');
            switch (parts[0])
            {
                case "mouse": Devices.Mouse = XY(parts[1]); break;
                case "click": Devices.LeftButton = true; break;
                case "pad": Devices.PadConnected = true; break;
                case "rstick": Devices.RightStick = XY(parts[1]); break;
                case "rtrigger": Devices.RightTrigger = true; break;
                default: Devices.Keys.Add(word); break;
            }
        }
    }

    static Vector2 XY(string s)
    {
        var xy = s.Split(',');
        return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    }
}
