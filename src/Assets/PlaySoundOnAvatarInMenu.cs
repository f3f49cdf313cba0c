using UnityEngine;

public class PlaySoundOnAvatarInMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Plays once on start. An AudioController must be in the scene.
        FindObjectOfType<AudioController>().Play("add_points"); 
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void PlaySound()
    {
        
    }
}
