/*
 * Runs the Loading scene's controllers twice to see where start-up leads. With no saved player
 * name it goes to the avatar and nickname scene. Once a name is saved and the engine is reset, it
 * goes to the main menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    // The Loading scene: its canvas slides in, and its animation's event loads the next scene.
    static string LoadingScene()
    {
        Host.Utilities();
        var canvas = new GameObject("LoadingCanvas");
        var animator = canvas.AddComponent<Animator>();
        canvas.AddComponent<LoadingCanvasController>().animator = animator;
        new GameObject("LoadingScene").AddComponent<LoadingSceneController>();
        Host.Frames();
        Assert.Contains("LoadingCanvasSlideIn", EngineHost.Triggers(animator));
        // This is called directly, as the slide-in animation's event would call it, and the scene
        // it switches to is read right after.
        canvas.GetComponent<LoadingCanvasController>().StartLoadingAsyncScene();
        Host.NoExceptions();
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void NewPlayerPicksAvatarThenSavedPlayerGoesToMainMenu()
    {
        Host.Begin();
        Assert.Equal("SelectAvatarAndNicknameScene", LoadingScene());

        Host.Prefs.playerData.playerName = "ADAM";
        Host.Prefs.Save();
        EngineHost.Reset();
        Assert.Equal("MainMenu", LoadingScene());
    }
}
