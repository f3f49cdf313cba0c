using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Builds the world map. It finds Region_1 to Region_N, hides regions not yet earned, fogs the next
/// one and sets each level button from saved progress.
/// </summary>
public class MainMenuMapController : MonoBehaviour
{
	AudioController contr;
	AudioSource[] allAudioSources;
	
	//UserPreferences.playerData.levelsUnlocked - liczba odblokowanych poziomów counted from 1 to N
	int levelsUnlocked;

	int regionsNumber;
	int levelsPerRegion;
    int goldMedals;

    int regionsUnlocked;

    public GameObject characterDevelopmentObject;

    private Canvas characterDevelopmentCanvas;
    private Animator characterDevelopmentAnimator;
    private UserPreferences userPreferences;
    private Globals globals;
    List<Transform> regionsList = new List<Transform>();

    //for passing a region transition
    ScrollRect worldsScrollRect;

    void Awake()
    {
        // Stops every AudioSource that exists at Awake, before Start begins the background music.
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource audioS in allAudioSources)
        {
            //wylaczanie muzyki - nie wiemy czy nie byla akurat wcześniej na wylacz
            audioS.Stop();
        }
    }


    // Use this for initialization
    void Start()
    {
        DefineConnections();

        contr = FindObjectOfType<AudioController>();

        //Muzyka kapnie dopiero po zakonczeniu animacjikurtyn więc nie koliduje z dźwiękową
        contr.PlayBackground("background_music");

        // The scene holds one more region object than globals.regionsNumber, and GetRegions throws
        // if any Region_i is missing.
        regionsNumber = globals.regionsNumber + 1;
        levelsPerRegion = globals.levelsPerRegion;
        // This also fills goldMedals, which SetUnlockedRegions reads, so it must run first.
        regionsUnlocked = GetNumberOfUnlockedRegions();
        GetRegions();
        SetUnlockedRegions();
        LoadMapProgress();

        //here we will switch region if needed
        SetWorldPosition();
    }

    /// <summary>
    /// Vector2.zero means no position was saved, so a saved position of exactly (0,0) is not
    /// restored either.
    /// </summary>
    protected void SetWorldPosition()
    {
        //Pierwszy raz nic nie jest przekazywane
        if(globals.currentMapTransition != Vector2.zero)
        {
            if (worldsScrollRect != null)
                //we use worldsScrollRect and normalizedPosition
                worldsScrollRect.normalizedPosition = globals.currentMapTransition;
        }
    }

    private void DefineConnections()
    {
        // characterDevelopmentObject must be assigned in the Inspector and carry both a Canvas and
        // an Animator.
        characterDevelopmentCanvas = characterDevelopmentObject.GetComponent<Canvas>();
        characterDevelopmentAnimator = characterDevelopmentObject.GetComponent<Animator>();

        userPreferences = FindObjectOfType<UserPreferences>();
        globals = FindObjectOfType<Globals>();

        //we get map
        GameObject map = GameObject.Find("Map");
        //and if found - take its scroll rect
        if (map != null)
        {
            //we take
            worldsScrollRect = map.GetComponent<ScrollRect>();
        }
    }

    private int GetNumberOfUnlockedRegions()
    {
        goldMedals = 0;

        List<Record> recordsList = userPreferences.playerData.recordsManager.GetRecordsList();

        for (int i = 0; i < recordsList.Count; i++)
        {
            if(recordsList[i].bestRankingPosition == 1)
            {
                goldMedals++;
            }
        }

        // Example: 7 gold medals at 3 per region gives 7 / 3 + 1 = 3 regions, capped at
        // globals.regionsNumber. The divisor must be above zero.
        int regions = goldMedals / globals.numberOfGoldMedalsToUnlockNewRegion + 1;
        regions = Mathf.Min(regions, globals.regionsNumber);
        return regions;
    }

    private void GetRegions()
    {
        for (int i = 1; i <= regionsNumber; i++)
        {
            // GameObject.Find only returns active objects, so every region must be active when
            // Start runs.
            Transform region = GameObject.Find("Region_" + i.ToString()).transform;
            regionsList.Add(region);
        }
    }

    private void SetUnlockedRegions()
    {
        //All levels unlocked by purchase - hide the last region only
        if(userPreferences.playerData.allLevelsUnlocked_IAP == true)
        {
            // Only the last region object is hidden, and no fog or padding is applied.
            regionsList[regionsList.Count - 1].gameObject.SetActive(false);
            return;
        }

        //Dezaktywacja regionów za pierwszym zablokowanym
        int iterator = regionsUnlocked + 2;

        for (int i = iterator; i <= regionsList.Count; i++)
        {
            regionsList[i - 1].gameObject.SetActive(false);
        }

        //Show fog with the number of gold medals still needed
        if (regionsUnlocked < regionsNumber)
        {
            // The list is zero-based, so index regionsUnlocked is the first locked region.
            Transform activeRegion = regionsList[regionsUnlocked];

            activeRegion.Find("Fog").gameObject.SetActive(true);
            // Medals still needed: with 3 per region and 7 medals, 3 - 7 % 3 = 2.
            activeRegion.Find("Fog").Find("Notification").Find("NotificationGoldMedalsNumber").GetComponent<Text>().
            text = (globals.numberOfGoldMedalsToUnlockNewRegion - goldMedals % globals.numberOfGoldMedalsToUnlockNewRegion).ToString();

            //Adjust map because we don't add new region
            HorizontalLayoutGroup mapGridLayout = FindObjectOfType<HorizontalLayoutGroup>();
            // The offset is fixed and does not depend on how many regions were hidden.
            mapGridLayout.padding.right = -1200;
        }
    }

    private void LoadMapProgress()
    {
        // levelsUnlocked counts from 1 and is spent in region order. With 5 unlocked and 4 levels
        // per region, all of region 1 is unlocked, region 2 level 1 is the newest, and the rest
        // are locked. The last region object gets no levels.
        levelsUnlocked = userPreferences.playerData.levelsUnlocked;

        //Zachowujemy wartość dla OpenMenu
        int cpLevelsUnlocked = levelsUnlocked;
        //Pętla po regionach
        for (int regionIterator = 1; regionIterator <= regionsNumber - 1; regionIterator++)
        {
            //Zmienna używana do nadawania nazw plikom musi zaczynać się od 1
            Transform levelsTransform = regionsList[regionIterator - 1].Find("Levels");

            for (int levelIterator = 1; levelIterator <= levelsPerRegion; levelIterator++)
            {
                //Level has been said to be unlocked
                if (cpLevelsUnlocked > 1)
                {
                    // Children of Levels must be in level order, because GetChild(levelIterator -
                    // 1) maps level numbers to buttons.
                    MapLevelButton mapLevelButton = levelsTransform.GetChild(levelIterator - 1).GetComponent<MapLevelButton>();
                    int bestRankingPosition = userPreferences.playerData.recordsManager.getBestRankingPosition(mapLevelButton.idSkoczni);
                    mapLevelButton.SetLevelUnlocked(bestRankingPosition);
                    cpLevelsUnlocked--;
                }
                //Allow to open
                else if(cpLevelsUnlocked == 1 || userPreferences.playerData.allLevelsUnlocked_IAP == true)
                {
                    //Gracz przaszedł kwalifikację, musi być animacja odkrycia nowego poziomu
                    if(userPreferences.playerData.animateNewLevelUnlock == true)
                    {
                        // The flag is cleared here and saved at the end of this method, so the
                        // animation plays only once.
                        levelsTransform.GetChild(levelIterator - 1).GetComponent<MapLevelButton>().SetLevelUnlockingAnimation();
                        userPreferences.playerData.animateNewLevelUnlock = false;
                    }
                    else
                    {
                        MapLevelButton mapLevelButton = levelsTransform.GetChild(levelIterator - 1).GetComponent<MapLevelButton>();
                        int bestRankingPosition = userPreferences.playerData.recordsManager.getBestRankingPosition(mapLevelButton.idSkoczni);
                        mapLevelButton.SetLevelUnlocked(bestRankingPosition);
                    }
                    

                    // With the purchase flag set, every level after the newest also lands in this
                    // branch, so the counter goes negative and nothing is locked.
                    cpLevelsUnlocked--;
                }
                else
                {
                    levelsTransform.GetChild(levelIterator - 1).GetComponent<MapLevelButton>().SetLevelLocked();
                }
            }
        }

        // Persists the cleared animateNewLevelUnlock flag.
        userPreferences.Save();
    }

    public void MapFadeOutAnimationEnd()
    {
        // The canvas is enabled before the trigger so the fade-in is visible.
        characterDevelopmentCanvas.enabled = true;
        characterDevelopmentAnimator.SetTrigger("FadeIn");
    }

    public void OnCoinsCounterClick()
    {
        Instantiate(Resources.Load("UI/IAPpanel"));
    }

    //Tap on level - we save last map position
    public void OnLevelButtonPressed()
    {
        // Stored in Globals so that SetWorldPosition can restore it the next time this controller
        // starts.
        if(worldsScrollRect != null)
        {
            //That is passing normalized position for second time to use it
            globals.currentMapTransition = worldsScrollRect.normalizedPosition;
        }
    }
}
