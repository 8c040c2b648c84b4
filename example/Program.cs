using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part (loads the scene, runs frames) and reads a player's touches,
/// one command a line, from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The default is the engine's: ~/.endless-runner-data.
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data")
                EngineHost.DataPath = args[i + 1];
        EngineHost.LogWritten += line => Console.WriteLine("log: " + line);

        GameScene.BuildLoading();
        LoadGame loader = (LoadGame)UnityEngine.Object.FindObjectOfType(typeof(LoadGame));
        string shown = null;
        // The loading scene runs until level "main" replaces it.
        for (int frame = 0; frame < 600 && loader; frame++)
        {
            EngineHost.RunFrame();
            string now = loader ? "loading: bar " + loader.loadingBar.ClipRect.width.ToString("0.00") + ", tip: " + loader.loadingText.text : shown;
            if (now != shown)
                Console.WriteLine(shown = now);
        }

        // The main scene's first frame: its menus start and the main menu shows.
        EngineHost.RunFrame();

        string command;
        while (!EngineHost.QuitRequested && (command = Console.ReadLine()) != null && command.Trim() != "quit")
        {
            Console.WriteLine("> " + command);
            Console.Write(Commands.Run(command));
        }
        // The engine writes the preferences as the application quits.
        PlayerPrefs.Save();
    }
}
