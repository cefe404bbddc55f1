// The console host: registers Scene1..Scene32 in build order, makes what each scene holds (the
// start object and a root object per screen), and runs typed commands on the stand-in engine.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class GameHost
{
    // Screens per scene, by build index, as ScreensManager counts them; indices follow one another.
    static readonly int[] ScreensInScene = { 2, 2, 2, 2, 2, 7, 11, 3, 3, 2, 2, 3, 1, 1, 1, 1, 1, 1, 1, 1, 2, 1, 1, 1, 1, 2, 0, 1, 3, 1, 1, 1 };

    public static void Setup(string dataPath)
    {
        Host.Reset(dataPath);
        int first = 0;
        for (int i = 0; i < ScreensInScene.Length; i++)
        {
            int from = first, count = ScreensInScene[i];
            Host.AddScene("Scene" + (i + 1), () => BuildScene(from, count));
            first += count;
        }
    }

    static void BuildScene(int firstScreen, int count)
    {
        AddComponent(new GameObject("GameStart"), "GameStartScript");
        for (int index = firstScreen; index < firstScreen + count; index++)
        {
            // Screen index N is shown by ScreenN-1Manager (index 0: the main menu).
            string script = index == 0 ? "OpeningScreenManager" : "Screen" + (index - 1) + "Manager";
            var screen = new GameObject(script);
            var canvas = new GameObject("Canvas");
            canvas.transform.SetParent(screen.transform, false);
            var background = new GameObject("BackgroundImage");
            background.AddComponent<UnityEngine.UI.Image>();
            background.transform.SetParent(canvas.transform, false);
            if (AddComponent(screen, script) == null) screen.name = "Screen" + index;
        }
    }

    static Component AddComponent(GameObject go, string typeName)
    {
        Type type = Type.GetType(typeName + ", Game");
        return type == null ? null : go.AddComponent(type);
    }

    public static void Open(string scene)
    {
        Host.OpenScene(scene);
        Host.Wait(3);
    }

    // One typed command; the answer is null when it ran, else why it did not.
    public static string Run(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        try
        {
            switch (words[0])
            {
                case "wait": Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return null;
                case "click": return Host.Click(words[1]);
                case "drag": return Host.Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); return null;
                case "call": return Host.Call(words[1], words[2], words.Length > 3 ? words[3] : null);
                default: return "unknown command: " + words[0];
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            return "bad command: " + line;
        }
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "adventure-game");
        GameHost.Setup(data);
        GameHost.Open(args.Length > 0 ? args[0] : "Scene1");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line.Trim());
            string answer = GameHost.Run(line);
            if (answer != null) Console.WriteLine(answer);
        }
        return 0;
    }
}
