// Plays the Unity player's part for the game's first scene, Loading:
// creates the scene's objects, runs frames and the loading canvas's animation event,
// then prints the scene the game goes to. Usage: dotnet run --project example -- [save folder]
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main(string[] args)
    {
        EngineHost.PersistentDataPath = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppContext.BaseDirectory, "save");
        EngineHost.Reset();

        // Kept across scenes: the player's data, settings, sounds.
        var utilities = new GameObject("Utilities");
        utilities.AddComponent<Globals>();
        utilities.AddComponent<UserPreferences>();
        utilities.AddComponent<AudioController>();

        var loadingCanvas = new GameObject("LoadingCanvas");
        var canvasAnimator = loadingCanvas.AddComponent<Animator>();
        loadingCanvas.AddComponent<LoadingCanvasController>().animator = canvasAnimator;

        new GameObject("LoadingSceneController").AddComponent<LoadingSceneController>();

        for (int frame = 0; frame < 600 && !EngineHost.Triggers(canvasAnimator).Contains("LoadingCanvasSlideIn"); frame++)
            EngineHost.Step();

        // The slide-in animation's event.
        loadingCanvas.GetComponent<LoadingCanvasController>().StartLoadingAsyncScene();
        Console.WriteLine();
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);

        foreach (var e in EngineHost.Exceptions)
            Console.WriteLine("Exception: " + e);
        return EngineHost.Exceptions.Count == 0 ? 0 : 1;
    }
}
