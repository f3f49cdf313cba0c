/*
 * Holds one flag per pooled sound that tells AudioController.Play whether to keep that object
 * across scene loads.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    private bool multipleScenes = false;

    public void SetMultipleScenes(bool b)
    {
        multipleScenes = b;
    }

    public bool IfMultipleScenes()
    {
        return multipleScenes;
    }
}
