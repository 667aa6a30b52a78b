using System;
using UnityEngine;

/// <summary>
/// The host: builds the scene, then reads one command a line from standard input and prints a
/// status line after each. An optional argument names the platform, e.g. WindowsPlayer.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
            Host.SetPlatform(Enum.Parse<RuntimePlatform>(args[0]));
        Scene scene = Scene.Build();
        Console.WriteLine(scene.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                if (!Run(scene, words))
                    break;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("commands: drag DX DY, click NAME, key NAME, wait N, video on|off, dialog KEY, quit");
                continue;
            }
            Console.WriteLine(scene.Status());
        }
        Host.Quit();
    }

    static bool Run(Scene scene, string[] words)
    {
        switch (words[0])
        {
            case "drag":
                scene.Drag(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "click":
                if (!scene.Click(words[1]))
                    Console.WriteLine(words[1] + " is not shown");
                break;
            case "key":
                Host.Key(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                Host.Frames(int.Parse(words[1]));
                break;
            case "video":
                AdHelper.isVideoAvailable = words[1] == "on";
                Host.Frame();
                break;
            case "dialog":
                if (UIStateManager.Instance.ShowDialog(words[1]) == null)
                    Console.WriteLine("no dialog " + words[1] + " to show");
                Host.Frame();
                break;
            case "quit":
                return false;
            default:
                throw new ArgumentException(words[0]);
        }
        return true;
    }
}
