/*
 * Loads four pools of localized feedback sentences (weak, average, good, excellent) from the
 * current language's INI resource when the object wakes. On each jump it picks a random sentence
 * from the pool that matches a quality score and plays a matching take-off sound. Awake must run
 * before SetQualityText, because the pools start empty. PlayShowQualityJumpAnimation only fires
 * the animator trigger that shows the text, so callers set the text first and then fire the
 * trigger.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JumpQualityController : MonoBehaviour
{
    private Text jumpQualityText;
    private Animator animator;

    private List<string> weakSentences = new List<string>();
    private List<string> averageSentences = new List<string>();
    private List<string> goodSentences = new List<string>();
    private List<string> excellentSentences = new List<string>();

    private void Awake()
    {
        jumpQualityText = GetComponentInChildren<Text>();
        animator = GetComponent<Animator>();

        // The resource name is built from the active LanguageController's language string, so a
        // string of "EN" loads "Languages/Strings_EN". Without a LanguageController in the scene,
        // the next lines throw on the null reference.
        var languageController = FindObjectOfType<LanguageController>();
        var strings_file = new INIParser();
        string Strings_name = "Strings_" + languageController.userLanguageString;
        var Strings_asText = Resources.Load("Languages/" + Strings_name) as TextAsset;
        strings_file.Open(Strings_asText);

        // Keys are read in order (Weak_1, Weak_2, …) and reading stops at the first missing or
        // empty value, so numbering must be contiguous. If Weak_1, Weak_2 and Weak_4 exist, only
        // two sentences load. The three loops below repeat this for the other pools.
        int i = 1;
        while (true)
        {
            var key = "Weak_" + i.ToString();
            string sentence = strings_file.ReadValue(key, "text", string.Empty);

            if (sentence != string.Empty)
            {
                weakSentences.Add(sentence);    
            }
            else
            {
                break;
            }
            i++;
        }

        int j = 1;
        while (true)
        {
            var key = "Average_" + j.ToString();
            string sentence = strings_file.ReadValue(key, "text", string.Empty);

            if (sentence != string.Empty)
            {
                averageSentences.Add(sentence);    
            }
            else
            {
                break;
            }
            j++;
        }

        int k = 1;
        while (true)
        {
            var key = "Good_" + k.ToString();
            string sentence = strings_file.ReadValue(key, "text", string.Empty);

            if (sentence != string.Empty)
            {
                goodSentences.Add(sentence);    
            }
            else
            {
                break;
            }
            k++;
        }
        
        int l = 1;
        while (true)
        {
            var key = "Excellent_" + l.ToString();
            string sentence = strings_file.ReadValue(key, "text", string.Empty);

            if (sentence != string.Empty)
            {
                excellentSentences.Add(sentence);    
            }
            else
            {
                break;
            }
            l++;
        }
        
        strings_file.Close();
    }

    /// <summary>
    /// Thresholds are half-open: below 0.7 is weak, 0.7 up to 0.85 is average, 0.85 up to 0.95 is
    /// good, and 0.95 or more is excellent. For example, 0.9 picks a good sentence and the
    /// "particle_take_off_good" sound. Random.Range with int bounds excludes the upper bound, so
    /// every index in the pool can be chosen. An empty pool yields index 0 and the lookup throws.
    /// </summary>
    public void SetQualityText(float jumpQuality)
    {
        string particleSoundName = string.Empty;

        if (jumpQuality < 0.7)
        {
            jumpQualityText.text = weakSentences[UnityEngine.Random.Range(0, weakSentences.Count)];
            particleSoundName = "particle_take_off_bad";
        }else if (jumpQuality < 0.85)
        {
            jumpQualityText.text = averageSentences[UnityEngine.Random.Range(0, averageSentences.Count)];
            particleSoundName = "particle_take_off_good";
        }else if (jumpQuality < 0.95)
        {
            jumpQualityText.text = goodSentences[UnityEngine.Random.Range(0, goodSentences.Count)];
            particleSoundName = "particle_take_off_good";
        }
        else
        {
            jumpQualityText.text = excellentSentences[UnityEngine.Random.Range(0, excellentSentences.Count)];
            particleSoundName = "particle_take_off_vgood";
        }
        

        if (particleSoundName != string.Empty)
        {
            FindObjectOfType<AudioController>().Play(particleSoundName);
        }        
    }

    public void PlayShowQualityJumpAnimation()
    {
        animator.SetTrigger("ShowJumpQuality");
    }
}
