/*
 * Keeps one persistent audio object that loads every clip under Resources/Sounds into a table
 * keyed by name. It builds a fixed pool of child objects, each with an AudioSource and a
 * SoundController, plus a separate looping background source. Play reuses a pooled source that
 * already holds the requested clip or claims the first idle one. It returns null when preferences
 * are missing, sound is off or every source is busy. The mute state of the pool and of the
 * background follows the sound and music flags of the UserPreferences found once in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Number of pooled sources; Awake allocates the pool array from this value.
    /// </summary>
    private int maxClipsAtOnce = 10;
    GameObject[] soundObjects;
    GameObject background;

    UserPreferences userPreferences;

    /// <summary>
    /// Clip table keyed by AudioClip.name; Play, PlayBackground and GetClip index it directly, so
    /// an unknown name throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public GameObject GetBackground() { return background; }
    public GameObject[] GetSounds() { return soundObjects; }

    private void Awake()
    {
        DontDestroyOnLoad(this);

        // Tablica wszystkich aktualnych dźwięków/muzyki.
        soundObjects = new GameObject[maxClipsAtOnce];

        foreach (AudioClip c in Resources.LoadAll<AudioClip>("Sounds/"))
        {
            // Dictionary.Add throws on a duplicate key, so two clips sharing a name under Sounds/
            // stop Awake here.
            clips.Add(c.name, c);
        }

        for (int i = 0; i < soundObjects.Length; i++)
        {
            soundObjects[i] = new GameObject();
            soundObjects[i].AddComponent<AudioSource>();
            soundObjects[i].AddComponent<SoundController>();

            soundObjects[i].transform.SetParent(transform);
        }

        // Fonowa muzyka w grze.
        background = new GameObject();
        background.AddComponent<AudioSource>();
        background.transform.SetParent(transform);
        DontDestroyOnLoad(background);
        background.name = "background";

        // Looked up only once; if no UserPreferences exists at this moment the field stays null
        // and every Play call returns null.
        userPreferences = FindObjectOfType<UserPreferences>();

    }
    public void SetMaxClipc(int count)
    {
        maxClipsAtOnce = count;
    }

    public void PlayBackground(string name)
    {
        background.GetComponent<AudioSource>().clip = clips[name];
        background.GetComponent<AudioSource>().loop = true;
        background.GetComponent<AudioSource>().Play();
        // Without preferences the clip still plays and the mute flag is left as it was.
        if (userPreferences == null)
        {
            return;
        }
        background.GetComponent<AudioSource>().mute = !userPreferences.playerData.music;
    }

    public void MuteBackgroundMusic()
    {
        background.GetComponent<AudioSource>().mute = true;
    }

    public void EnableDisableMusic()
    {
        if (userPreferences == null)
        {
            return;
        }
        background.GetComponent<AudioSource>().mute = !userPreferences.playerData.music;
    }

    public void EnableDisableAllSounds()
    {
        if (userPreferences == null)
        {
            return;
        }
        for (int i = 0; i < soundObjects.Length; i++)
        {
            // Only the mute flag follows the preference, so sounds that are playing keep running
            // muted rather than stopping.
            soundObjects[i].GetComponent<AudioSource>().mute = !userPreferences.playerData.sound;
        }
    }

    public void DisableAllSounds()
    {
        for (int i = 0; i < soundObjects.Length; i++)
        {
            soundObjects[i].GetComponent<AudioSource>().mute = true;
        }
    }

    public void StopAllSounds()
    {
        for (int i = 0; i < soundObjects.Length; i++)
        {
            soundObjects[i].GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Odtwarza pojedynczy dźwięk.
    /// </summary>
    /// <param name="name">Nazwa dźwięku.</param>
    /// <param name="obj">Obiekt do którego jest przypisany dźwięk (dźwięk będzie słyszalny w odległości, odwrotnie proporcjonalnej do odległości od obiektu to którego jest przypisany).</param>
    /// <param name="multipleScenes">Czy dźwięk ma być słyszalny pomiędzy różnymi scenami.</param>
    /// <param name="loop">Czy dzwięk ma się zapętlać.</param>
    public GameObject Play(string name, GameObject obj = null, bool multipleScenes = false, bool loop = false)
    {
        if (userPreferences == null)
        {
            return null;
        }
        if (!userPreferences.playerData.sound)
        {
            return null;
        }
        // A source that already holds this clip is preferred, so repeated calls for one name share
        // one source; a looping clip that is already playing is returned as it is instead of
        // starting a second copy.
        GameObject sound = Exist(name);
        AudioClip clip = clips[name];

        if (sound == null)
        {
            // Otherwise the first idle source in array order is claimed and configured; when every
            // source is busy, sound stays null.
            for (int i = 0; i < soundObjects.Length; i++)
            {
                if (!soundObjects[i].GetComponent<AudioSource>().isPlaying)
                {
                    sound = soundObjects[i];
                    var scriptSound = sound.GetComponent<SoundController>();
                    var scriptMusic = sound.GetComponent<AudioSource>();

                    sound.name = name;

                    if (obj != null)
                    {
                        sound.transform.position = obj.transform.position;
                    }

                    scriptSound.SetMultipleScenes(multipleScenes);
                    if (scriptSound.IfMultipleScenes())
                    {
                        DontDestroyOnLoad(sound.gameObject);
                    }

                    scriptMusic.loop = loop;
                    scriptMusic.clip = clip;

                    break;
                }
            }
        }

        if (sound == null)
        {
            return null;
        }

        // Reached both for an idle source found by Exist and for a freshly claimed one; a source
        // that is already playing is returned without being restarted or reconfigured.
        if (!sound.GetComponent<AudioSource>().isPlaying)
        {

            var scriptSound = sound.GetComponent<SoundController>();
            var scriptMusic = sound.GetComponent<AudioSource>();

            sound.name = name;

            if (obj != null)
            {
                sound.transform.position = obj.transform.position;
            }

            scriptSound.SetMultipleScenes(multipleScenes);
            if (scriptSound.IfMultipleScenes())
            {
                DontDestroyOnLoad(sound.gameObject);
            }

            scriptMusic.loop = loop;
            scriptMusic.clip = clip;

            sound.GetComponent<AudioSource>().Play();
        }


        return sound;
    }

    /// <summary>
    /// Matches by the clip currently assigned, which stays on a source after it finishes, so a
    /// stopped source can still be found and replayed.
    /// </summary>
    public GameObject Exist(string name)
    {
        foreach (GameObject x in soundObjects)
        {
            if (x.GetComponent<AudioSource>().clip == null)
            {
                continue;
            }
            if (x.GetComponent<AudioSource>().clip.name == name)
            {
                return x;
            }
        }
        return null;
    }

    public void SetVolume(float level, GameObject obj)
    {
    }
    public void SetPitch(float level, GameObject obj)
    {
        obj.GetComponent<AudioSource>().pitch = level;
    }

    /// <summary>
    /// Moves pitch one step toward goalLevel per call, so it is meant to be called every frame; the
    /// step is deltaTime·|goalLevel|/time, e.g. goal 2 over time 1 at 0.02 s per frame gives 0.04
    /// per frame, covering 0 to 2 in about one second.
    /// </summary>
    public void SetPitch(float goalLevel, float time, AudioSource obj)
    {
        if (obj.pitch > goalLevel)
            obj.pitch -= ((Time.deltaTime * Mathf.Abs(goalLevel)) / time);
        if (obj.pitch < goalLevel)
            obj.pitch += ((Time.deltaTime * Mathf.Abs(goalLevel)) / time);
    }

    public AudioClip GetClip(string name)
    {
        return clips[name];
    }

}
