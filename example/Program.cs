// The start: builds the scene, runs frames and reads typed commands, one a line, as the engine
// would hand on a player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Drives the game from standard input: each command runs and is then followed by one frame, so a
/// line's effect shows before the next line is read.
/// </summary>
public static class Program
{
    /// <summary>
    /// Twenty frames per simulated second; every frame the driver runs advances time by this step.
    /// </summary>
    public const float FrameSeconds = 1f / 20f;

    const string Help = "commands: press KEY | release KEY (Mouse0 is the use button) | mouse DX DY | wait SECONDS | " +
        "click LABEL | call OBJECT Component.method [args] | type TEXT | add Component | screen | quit";

    public static void Main(string[] args)
    {
        Scene.Build();
        // One frame runs after the scene is built, so the new components get their first frame
        // before the first command arrives.
        Host.Frame(FrameSeconds);
        Console.WriteLine(Help);
        string line;
        // Input ends either at the end of the stream or on quit.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
            {
                break;
            }
            if (line.Length > 0)
            {
                try
                {
                    Run(line);
                }
                catch (Exception e)
                {
                    // Reflection wraps an exception thrown inside an invoked method in another
                    // exception, so the inner one is printed when present. The loop goes on after
                    // any failed command.
                    Console.WriteLine(e.InnerException ?? e);
                }
            }
        }
    }

    public static void Wait(float seconds)
    {
        // Runs frames until their summed time reaches seconds: wait 1 gives about 20 frames, and
        // float rounding of the running sum can add one. Zero or a negative value runs none.
        for (float t = 0; t < seconds; t += FrameSeconds)
        {
            Host.Frame(FrameSeconds);
        }
    }

    /// <summary>Carries out one command, then runs a frame, also when the command fails.</summary>
    public static void Run(string line)
    {
        try
        {
            Command(line);
        }
        finally
        {
            // The frame runs in finally, so even a failed command advances the game by one step
            // before the exception reaches Main.
            Host.Frame(FrameSeconds);
        }
    }

    static void Command(string line)
    {
        // Words are split on single spaces with blanks dropped. rest is everything after the
        // command word, inner spaces kept, for commands whose argument is a label or free text:
        // "type hello world" gives rest "hello world".
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "press":
            case "release":
                // Key names must match KeyCode members exactly, such as Mouse0 or W. press and
                // release share this case and differ only in the bool.
                Host.Key(Enum.Parse<KeyCode>(w[1]), w[0] == "press");
                break;
            case "mouse":
                Host.MoveMouse(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
                break;
            case "wait":
                Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                if (!Host.Click(rest))
                {
                    Console.WriteLine("no visible button: " + rest);
                }
                break;
            case "call":
                // Prints the method's return value, or (void) when it is null, which covers both
                // void methods and methods that return null.
                Console.WriteLine("-> " + (Call(w[1], w[2], w.Skip(3).ToArray()) ?? "(void)"));
                break;
            case "type":
                Host.Type(rest);
                break;
            case "add":
                // The component type is looked up by its full name in the assembly holding
                // PlayerSystem, and the new object is named after it.
                new GameObject(w[1]).AddComponent(typeof(PlayerSystem).Assembly.GetType(w[1]));
                break;
            case "screen":
                foreach (string s in Host.ScreenTexts())
                {
                    Console.WriteLine("| " + s);
                }
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    /// <summary>Calls a public method on a component of an active object, as a UI event would;
    /// arguments are parsed to the parameters' types: a component or object argument names its
    /// object, a position is typed x,y,z, and a writer or reader argument is a file path, closed
    /// once the call returns.</summary>
    public static object Call(string objectName, string target, string[] args)
    {
        string[] parts = target.Split('.');
        GameObject go = GameObject.Find(objectName);
        // Components are matched by simple type name and the first match wins. An unfound object
        // makes GetComponents fail on null, and no matching component makes First throw.
        Component c = go.GetComponents(typeof(Component)).First(x => x.GetType().Name == parts[0]);
        // Overloads are told apart only by name and argument count; the first method that fits is
        // taken.
        MethodInfo m = c.GetType().GetMethods().First(x => x.Name == parts[1] && x.GetParameters().Length == args.Length);
        List<IDisposable> files = new List<IDisposable>();
        try
        {
            // Each word is parsed against its parameter in order. Files opened here are listed so
            // that finally closes them, even when a later argument fails to parse or the method
            // throws.
            object[] values = m.GetParameters().Select((p, i) => Parse(p.ParameterType, args[i], files)).ToArray();
            return m.Invoke(c, values);
        }
        finally
        {
            files.ForEach(f => f.Dispose());
        }
    }

    static object Parse(Type type, string s, List<IDisposable> files)
    {
        // The checks run in this order: enums by member name, components and objects by object
        // name, vectors, binary files, then any type Convert handles, such as int, float, bool or
        // string.
        if (type.IsEnum)
        {
            return Enum.Parse(type, s);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // Returns the first component of the requested type on the named object;
            // GetComponents(type) also returns subclasses of it.
            return GameObject.Find(s).GetComponents(type)[0];
        }
        if (type == typeof(GameObject))
        {
            return GameObject.Find(s);
        }
        if (type == typeof(Vector3))
        {
            // "1,0.5,-2" gives (1, 0.5, -2). The invariant culture makes the dot the decimal mark
            // on every machine, and the vector must be typed without spaces because arguments are
            // split on spaces.
            float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        if (type == typeof(BinaryWriter) || type == typeof(BinaryReader))
        {
            // A writer creates the file or overwrites it, while a reader opens a file that already
            // exists.
            IDisposable file = type == typeof(BinaryWriter) ? new BinaryWriter(File.Create(s)) : new BinaryReader(File.OpenRead(s));
            files.Add(file);
            return file;
        }
        return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }
}
