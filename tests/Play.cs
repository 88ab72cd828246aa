using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's level through the stand-in, as the example's input does.</summary>
static class Play
{
    public static StringWriter Log;

    /// <summary>Builds the level and runs it until the cover has slid away.</summary>
    public static void Start(int frames = 130)
    {
        Log = new StringWriter();
        Console.SetOut(Log);
        Engine.Start(Level.Scenes);
        Frames(frames);
    }

    public static void Frames(int n, params string[] input)
    {
        Program.Press(input);
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    /// <summary>The "mouse=X,Y" word for a world point, on the example's 1600x900 screen at 100 pixels a unit.</summary>
    public static string Mouse(Vector3 world) => $"mouse={(world.x + 8) * 100},{(world.y + 4.5f) * 100}";

    public static GameObject Find(string name) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static object Field(object target, string name)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        throw new MissingFieldException(name);
    }

    /// <summary>The clips playing now, by name.</summary>
    public static string[] Playing() =>
        UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).ToArray();

    /// <summary>The log written since the last call.</summary>
    public static string Take()
    {
        var s = Log.ToString();
        Log.GetStringBuilder().Clear();
        return s;
    }
}
