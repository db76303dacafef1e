// The start: builds the scene, runs frames and reads typed commands, one a line, as the engine
// would hand on a player's input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public const float FrameSeconds = 1f / 20f;

    const string Help = "commands: press KEY | release KEY (Mouse0 is the use button) | mouse DX DY | wait SECONDS | " +
        "click LABEL | call OBJECT Component.method [args] | type TEXT | add Component | screen | quit";

    public static void Main(string[] args)
    {
        Scene.Build();
        Host.Frame(FrameSeconds);
        Console.WriteLine(Help);
        string line;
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
                    Console.WriteLine(e.InnerException ?? e);
                }
            }
        }
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += FrameSeconds)
        {
            Host.Frame(FrameSeconds);
        }
    }

    /// <summary>Carries out one command, then runs a frame.</summary>
    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "press":
            case "release":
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
                Console.WriteLine("-> " + (Call(w[1], w[2], w.Skip(3).ToArray()) ?? "(void)"));
                break;
            case "type":
                Host.Type(rest);
                break;
            case "add":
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
        Host.Frame(FrameSeconds);
    }

    /// <summary>Calls a public method on a component of an active object, as a UI event would;
    /// arguments are parsed to the parameters' types, and a component argument names its
    /// object.</summary>
    public static object Call(string objectName, string target, string[] args)
    {
        string[] parts = target.Split('.');
        GameObject go = GameObject.Find(objectName);
        Component c = go.GetComponents(typeof(Component)).First(x => x.GetType().Name == parts[0]);
        MethodInfo m = c.GetType().GetMethods().First(x => x.Name == parts[1] && x.GetParameters().Length == args.Length);
        object[] values = m.GetParameters().Select((p, i) => Parse(p.ParameterType, args[i])).ToArray();
        return m.Invoke(c, values);
    }

    static object Parse(Type type, string s)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, s);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return GameObject.Find(s).GetComponents(type)[0];
        }
        return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }
}
