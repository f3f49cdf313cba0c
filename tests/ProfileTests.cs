/*
 * Drives the avatar-and-nickname scene through its controller. ProfileScene builds the scene's
 * objects, runs frames and checks that the signing-in panel fades out. Pick types a nickname,
 * picks a character, presses Ready and fires the loading canvas's event, then returns the scene
 * that is active. The fact reuses one temporary folder and restarts the host between steps, so
 * each run reads what the run before it saved: the first pick leads to the tutorial and a later
 * one to the main menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProfileTests
{
    // The SelectAvatarAndNicknameScene as its scene file holds it.
    static PickAvatarAndNicknameSceneController ProfileScene()
    {
        Host.Utilities();
        // Pick looks up NicknameInputField and LoadingCanvas by these exact names, so renaming
        // them breaks it.
        new GameObject("MaleCharacter").AddComponent<PickCharacterController>();
        new GameObject("FemaleCharacter").AddComponent<PickCharacterController>();
        new GameObject("NicknameInputField").AddComponent<InputField>();
        var signingIn = new GameObject("GooglePlaySigningInPanel");
        signingIn.AddComponent<Animator>();
        signingIn.AddComponent<GooglePlaySigningInPanelController>();
        var canvas = new GameObject("LoadingCanvas");
        // The animator is assigned by hand because Pick reads canvas.animator to check the
        // slide-in trigger.
        canvas.AddComponent<LoadingCanvasController>().animator = canvas.AddComponent<Animator>();
        var controller = new GameObject("SceneController").AddComponent<PickAvatarAndNicknameSceneController>();
        controller.pickAvatarAnimator = new GameObject("PickAvatarPanel").AddComponent<Animator>();
        // The components' start-up must run before the signing-in panel's trigger can be checked.
        Host.Frames();
        Assert.Contains("FadeOutSigningInPanel", EngineHost.Triggers(signingIn.GetComponent<Animator>()));
        return controller;
    }

    // Types a nickname, picks a character, presses Ready; the loading canvas's animation event loads the next scene.
    static string Pick(PickAvatarAndNicknameSceneController controller, string nickname, bool female)
    {
        var input = GameObject.Find("NicknameInputField").GetComponent<InputField>();
        input.text = nickname;
        // OnInputEnd upper-cases the field in place and keeps spaces: "Ewa k" becomes "EWA K".
        controller.OnInputEnd();
        Assert.Equal(nickname.ToUpper(), input.text);
        if (female) controller.OnFemaleCharacterClick(); else controller.OnMaleCharacterClick();
        // An exact array, so a second trigger set on the panel animator would fail the test.
        Assert.Equal(new[] { female ? "FemaleCharacterSelected" : "MaleCharacterSelected" }, EngineHost.Triggers(controller.pickAvatarAnimator));
        controller.OnReadyButtonClick();
        var canvas = GameObject.Find("LoadingCanvas").GetComponent<LoadingCanvasController>();
        Assert.Contains("LoadingCanvasSlideIn", EngineHost.Triggers(canvas.animator));
        // Called here where the slide-in animation's event would call it; this call loads the next
        // scene.
        canvas.StartLoadingAsyncScene();
        Host.NoExceptions();
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void ProfileSavesUpperCasedNicknameAndGenderThenTutorialFirstMainMenuAfter()
    {
        // All Begin calls in this fact share this folder, so saved prefs carry over from run to
        // run.
        var folder = System.IO.Directory.CreateTempSubdirectory("skijump").FullName;
        Host.Begin(folder);
        var controller = ProfileScene();
        // With nothing saved yet, the field shows the default name.
        Assert.Equal("GRACZ", GameObject.Find("NicknameInputField").GetComponent<InputField>().text);
        Assert.Equal("TutorialScene", Pick(controller, "adam", female: true));

        // A new run on the same folder; Utilities loads the prefs the first run saved.
        Host.Begin(folder);
        Host.Utilities();
        Assert.Equal("ADAM", Host.Prefs.playerData.playerName);
        Assert.Equal(Globals.GENDER.FEMALE, Host.Prefs.playerData.playerGender);

        Host.Begin(folder);
        var scene = ProfileScene(); // the saved name is shown and kept
        Assert.Equal(("ADAM", "ADAM"), (GameObject.Find("NicknameInputField").GetComponent<InputField>().text, Host.Prefs.playerData.playerName));
        // A profile is already saved, so Ready now leads to MainMenu rather than TutorialScene.
        Assert.Equal("MainMenu", Pick(scene, "Ewa k", female: false));
        Host.Begin(folder);
        Host.Utilities();
        Assert.Equal("EWA K", Host.Prefs.playerData.playerName);
        Assert.Equal(Globals.GENDER.MALE, Host.Prefs.playerData.playerGender);
    }
}
