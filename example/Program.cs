// The start: boots the game as the Unity player would and reads the player's commands.
using System;
using net.priririx.zigzag;
using UnityEngine;

public static class Program
{
    private const string Help = "Commands: press NAME [N] | wait SECONDS | show | score N | scroll invite|ingame|reward | drag DX | quit";

    public static void Main()
    {
        // Boot takes the VK server address from the VK_SERVER_URL environment variable, or a local
        // default when it is unset. It must run before any command, since it builds the kept
        // objects and loads StartMenu.
        Scenes.Boot(Environment.GetEnvironmentVariable("VK_SERVER_URL") ?? "http://127.0.0.1:8090");
        Console.WriteLine(Help);
        Console.Write(Scenes.Show());
        string line;
        // Reading stops at end of input, when ReadLine gives null; Player.Quit then runs after the
        // loop just as it does for the quit command.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "press":
                    // The optional count picks the n-th active button of that name, counting from
                    // 1, so "press BackButton 2" presses the second one. One frame runs after the
                    // press so its effects take hold before the next command.
                    if (!Scenes.Press(words[1], words.Length > 2 ? int.Parse(words[2]) : 1)) Console.WriteLine("No active button " + words[1]);
                    Scenes.Wait(Scenes.FrameTime);
                    break;
                case "wait":
                    // Seconds are parsed with the invariant culture, so 0.5 reads the same on any
                    // system locale.
                    Scenes.Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(Scenes.Show());
                    break;
                case "score":
                    GameResourcesManager.Instance.Score = int.Parse(words[1]);
                    break;
                case "scroll":
                    Scenes.Scroll(words[1]);
                    break;
                case "drag":
                    Scenes.Drag(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    Player.Quit();
                    return;
                default:
                    Console.WriteLine(Help);
                    break;
            }
        }
        Player.Quit();
    }
}
