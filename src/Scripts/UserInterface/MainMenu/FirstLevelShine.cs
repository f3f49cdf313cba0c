/*
 * Pulses the alpha of the child "LevelShine" image up and down while the saved flag
 * firstLevelShineAnimation is set. Start reads the flag and starts the coroutine.
 * OnFirstLevelClick stops the coroutine, hides the shine and saves the cleared flag, so later
 * sessions skip the pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FirstLevelShine : MonoBehaviour {

    private UnityEngine.UI.Image imageShine;
    /// <summary>
    /// Alpha change per second; at 1.5 a full fade from 0 to 1 takes about two thirds of a second.
    /// </summary>
    private float alphaStep = 1.5f;
    private UserPreferences userPreferences;

    // Use this for initialization
    void Start () {
        userPreferences = GameObject.Find("Utilities").GetComponent<UserPreferences>();
        imageShine = transform.Find("LevelShine").GetComponent<UnityEngine.UI.Image>();

        if (userPreferences.playerData.firstLevelShineAnimation == true)
        {
            StartCoroutine(LevelShineAnimation());
        }
    }

    public void OnFirstLevelClick()
    {
        // Stopping the coroutine first keeps it from raising the alpha again after it is zeroed
        // below.
        StopAllCoroutines();

        Color shineImageColor = imageShine.color;
        shineImageColor.a = 0.0f;
        imageShine.color = shineImageColor;

        userPreferences.playerData.firstLevelShineAnimation = false;
        userPreferences.Save();
    }

    IEnumerator LevelShineAnimation()
    {
        bool fadingIn = true;

        while (true)
        {
            if (fadingIn)
            {
                Color shineImageColor = imageShine.color;

                // Alpha can pass 1 or drop below 0 by one frame's step before the direction flips
                // on the next frame.
                if (shineImageColor.a < 1.0f)
                {
                    shineImageColor.a += alphaStep * Time.deltaTime;
                    imageShine.color = shineImageColor;
                }
                else
                {
                    fadingIn = false;
                }
            }
            else
            {
                Color shineImageColor = imageShine.color;

                if (shineImageColor.a > 0.0f)
                {
                    shineImageColor.a -= alphaStep * Time.deltaTime;
                    imageShine.color = shineImageColor;
                }
                else
                {
                    fadingIn = true;
                }
            }

            yield return null;
        }
    }
}
