using UnityEngine;
using UnityEngine.SceneManagement;


public class LoadingCanvasController : MonoBehaviour {

    private string sceneName;
    private AudioSource[] allAudioSources;

    public Animator animator;

	
    /// <summary>
    /// Only stores the scene name and starts the slide-in. The load itself waits for the animation
    /// event.
    /// </summary>
    public void StartLoadingCanvasAnimation(string scene)
    {
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        FindObjectOfType<AudioController>().Play("splash_load", null, true, false);

        //Załadowanie sceny z mapą dopiero po zakończeniu animacji - po to podany parametr
        sceneName = scene;

        animator.SetTrigger("LoadingCanvasSlideIn");	
        
	}

    //Wywoływane przez animację - załadowanie sceny z mapą dopiero po jej zakończeniu
    public void StartLoadingAsyncScene()
    {
        // Relies on StartLoadingCanvasAnimation having set sceneName first.
        SceneManager.LoadSceneAsync(sceneName);
        System.Console.Write(sceneName);
    }
}
