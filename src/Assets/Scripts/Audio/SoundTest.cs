/*
 * On start, plays the "test" clip as a multi-scene one-shot, starts the looping "background_music"
 * track, then stops the test clip at once if a source was obtained.
 */
using UnityEngine;

public class SoundTest : MonoBehaviour {
    AudioController contr;
    GameObject obj;
    AudioSource source;

    // Use this for initialization
    void Start () {
        contr = FindObjectOfType<AudioController>();
        obj = contr.Play("test", null, true, false);
        contr.SetVolume(1, obj);
        source = obj != null ? obj.GetComponent<AudioSource>() : null;
        contr.PlayBackground("background_music");
        if (obj != null)
        {
            obj.GetComponent<AudioSource>().Stop();
        }
    }
}
