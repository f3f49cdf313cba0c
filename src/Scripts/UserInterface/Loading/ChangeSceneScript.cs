/*
 * Switches scene, through the LoadingCanvasController found in Start when one exists, else by
 * loading at once; Start must run before ChangeScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeSceneScript : MonoBehaviour
{
    private LoadingCanvasController loadingCanvasController;

    public void Start()
    {
        loadingCanvasController = FindObjectOfType<LoadingCanvasController>();
    }

    public void ChangeScene(string sceneName)
    {
        if (loadingCanvasController == null)
        {
            SceneManager.LoadScene(sceneName);
            return;
        }

        //Scena ładowana za czarnym panelem po animacji
        loadingCanvasController.StartLoadingCanvasAnimation(sceneName);
    }
}
