/*
 * Scores a jump as five judge marks. calculateNotes stores the inputs, resets state and draws a
 * random factor for each judge from the "Judges" resource. It then sums a base score from jump
 * quality (0–5), flight stability (0–5) and landing (0–10), and scales, rounds, clamps and
 * shuffles each judge's mark. One highest and one lowest mark are skipped, and the other three are
 * summed into the returned total. showNotes later writes the stored marks and the flags picked in
 * Start onto objects tagged "Note", colouring the two skipped marks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Globalization;

public class CalculateNotes : MonoBehaviour
{
    //Data
    List<float> judgesFactor = new List<float>();
    List<float> judgesPoints = new List<float>();
    private float jumpQuality;
    private float flightStability;
    private LandType landType;
    private float points = 0;
    //The flags that will be shown.
    private List<Sprite> judgesFlags = new List<Sprite>();
    /// <summary>
    /// Holds one flag per judge slot, filled in Start and read by index in showNotes.
    /// </summary>
    private Sprite[] flagsToChoose = new Sprite[5];
    //The best points that a judge gave.
    private float bestPoints = float.MinValue;
    //The worst points that a judge gave.
    private float worstPoints = float.MaxValue;
    //The max number of judges in the panel.
    private readonly int judgesNumber = 5;
    /// <summary>
    /// These flags make sure only one copy of a tied best or worst mark is treated as skipped.
    /// </summary>
    private bool showedBestPoints = false;
    private bool showedWorstPoints = false;
    private float finalPoints = 0;

    public void showNotesTest()
    {
        calculateNotes(0.7f, 25, LandType.Telemark);
        showNotes();
    }

    // Use this for initialization
    void Start ()
    {
        judgesFlags.AddRange(Resources.LoadAll<Sprite>("Flags"));
        //shuffle flags
        for (int i = 0; i < judgesNumber; i++)
        {
            // Integer Random.Range excludes the upper bound, so the result is a valid index.
            // Removing the picked sprite means no flag repeats. The Flags folder must hold at
            // least five sprites.
            int randomRange = UnityEngine.Random.Range (0, judgesFlags.Count);
            this.flagsToChoose [i] = judgesFlags [randomRange];
            judgesFlags.RemoveAt (randomRange);
        }
	}

    /// <summary>
    /// Get the judges data that is stored in the file "Judges". It contains the factor that each judge
    /// will vary the points.
    /// </summary>
    void loadJudgesData()
    {
        INIParser ini = new INIParser();
        TextAsset txt = Resources.Load ("Judges") as TextAsset;
        ini.Open(txt);

        for (int i = 0; i < judgesNumber; i++)
        {
            // A missing key falls back to "0.0", which gives that judge a factor of 0 and so a
            // mark of 0. The invariant culture makes "." the decimal separator on any system
            // locale.
            float min = float.Parse(ini.ReadValue("judge"+i, "min", "0.0"), CultureInfo.InvariantCulture);
            float max = float.Parse(ini.ReadValue("judge"+i, "max", "0.0"), CultureInfo.InvariantCulture);
            // The float overload of Random.Range includes both min and max.
            float judge = UnityEngine.Random.Range(min,max);
            judgesFactor.Add(judge);
        }

        ini.Close();
    }

    /// <summary>
    /// Clear all the data.
    /// </summary>
    private void clearData()
    {
        points = 0;
        judgesPoints.Clear();
        judgesFactor.Clear();
        bestPoints = float.MinValue;
        worstPoints = float.MaxValue;
        showedBestPoints = false;
        showedWorstPoints = false;
        finalPoints = 0;
    }

    public float calculateNotes(float jumpQuality, float flightStability, LandType landType)
    {
        this.jumpQuality = jumpQuality;
        this.flightStability = flightStability;
        this.landType = landType;
        // clearData must run before loadJudgesData, because loadJudgesData appends to judgesFactor
        // and generateNotes reads only indices 0 to 4. The three calculate steps then add into
        // points before generateNotes reads it.
        clearData ();
        loadJudgesData();
        calculateJumpQuality();
        calculateFlightStability();
        calculateLandType();
        generateNotes();
        return finalPoints;
    }

    /// <summary>
    /// Calculates the jump quality.
    /// 0.5 = 0.0 pts
    /// 1.0 = 5 pts
    /// </summary>
    private void calculateJumpQuality()
    {
        if (this.jumpQuality <= 0.5f)
            this.jumpQuality = 0.5f;
        if (this.jumpQuality >= 1)
            this.jumpQuality = 1;
        // Example: a quality of 0.7 maps to (0.7 - 0.5) / 0.5 * 5 = 2 points.
        points += normalization(0.5f, 1, 0, 5, this.jumpQuality);

    }

    /// <summary>
    /// Calculates the flight stability.
    /// 0   = 5 pts
    /// 50  = 0.0 pts
    /// </summary>
    private void calculateFlightStability()
    {
        if (this.flightStability <= 0)
            this.flightStability = 0;
        if (this.flightStability >= 50) 
            this.flightStability = 50;

        // Inverts the clamped value so that less instability earns more. For example, 25 stays 25
        // and gives 2.5 points, while 0 becomes 50 and gives 5.
        flightStability = 50 - this.flightStability;
        points += normalization(0, 50, 0, 5, this.flightStability);
    }

    /// <summary>
    /// Calculate the points for the landing.
    /// </summary>
    private void calculateLandType()
    {
        // A LandType not listed here adds nothing, the same as FallDown.
        switch (landType)
        {
            //Telemark wins
            case LandType.Telemark:
                points += 10;
                break;
            //Telemark almost wins
            case LandType.TelemarkWeak:
                points += 8;
                break;
            //Landfall
            case LandType.Landfall:
                points += 6;
                break;
            //Weak landfall
            case LandType.LandfallWeak:
                points += 4;
                break;
            //Fall down result in an accident
            case LandType.FallDown:
                points += 0;
                break;
        }
    }

    /// <summary>
    /// Calculate the points based on judges
    /// </summary>
    private void generateNotes()
    {
        for (int j = 0; j < judgesNumber; j++)
        {
            // Example with the test input (0.7, 25, Telemark): points = 2 + 2.5 + 10 = 14.5, and a
            // factor of 1.1 gives 15.95.
            float totalPoints = points * judgesFactor[j];

            // Rounds to the nearest half point, so 15.95 * 2 = 31.9 → 32 → 16.0. An exact midpoint
            // such as 15.75 * 2 = 31.5 rounds up to 32.
            totalPoints = (float)(Math.Round(totalPoints * 2, MidpointRounding.AwayFromZero) / 2);
            /*Limit the number of points by 20.

            ref. http://www.fis-ski.com/en/inside-fis/document-library/ski-jumping/cross-reference-list-documents/2017-05-23_sj_rs_jc-official-communications-12.pdf  pg 5
            */
            if (totalPoints <= 0)
                totalPoints = 0;
            if (totalPoints >= 20)
                totalPoints = 20;
            judgesPoints.Add(totalPoints);
        }
        // After shuffling, a mark's position no longer matches the judge factor that produced it.
        shufflePoints();
        findBestWorstPoints();
        calculateFinalPoints();
    }

    void calculateFinalPoints()
    {
        for (int i = 0; i < judgesNumber; i++)
        {
            // On ties, the first equal mark is skipped as best. If all five marks are equal, the
            // first is skipped as best and the second as worst, still leaving three to sum.
            if (!showedBestPoints && judgesPoints[i] == bestPoints)
            {
                showedBestPoints = true;
            }
            else if (!showedWorstPoints && judgesPoints[i] == worstPoints)
            {
                showedWorstPoints = true;
            }
            else
            {
                // Example: for marks 16, 15.5, 17, 16.5, 16, the 17 and 15.5 are skipped, giving
                // 48.5.
                this.finalPoints += judgesPoints[i];
            }
        }
        showedBestPoints = false;
        showedWorstPoints = false;
    }

    void findBestWorstPoints()
    {
        for (int i = 0; i < judgesNumber; i++)
        {
            if (judgesPoints[i] > bestPoints)
                bestPoints = judgesPoints[i];
            if (judgesPoints[i] < worstPoints)
                worstPoints = judgesPoints[i];
        }
    }

    public void showNotes()
    {
        // Call this only after calculateNotes has filled judgesPoints. At most five objects may
        // carry the "Note" tag, since each index reads judgesPoints and flagsToChoose.
        GameObject[] notes = GameObject.FindGameObjectsWithTag("Note");
        Debug.Log(notes);
        showedBestPoints = false;
        showedWorstPoints = false;
        for (int i = 0; i < notes.Length; i++)
        {
            GameObject notebase = notes[i];
            notebase.name = "UI_Note"+i;
            notebase.GetComponentInChildren<Text>().text = judgesPoints[i].ToString();
            notebase.GetComponentInChildren<Text>().color = new Color(1f, 1f, 1f);//white
            notebase.transform.Find("Image_flag").GetComponent<Image>().sprite = flagsToChoose[i];
            // Uses the same first-match rule as calculateFinalPoints, so the coloured marks are
            // exactly the two left out of the total.
            if (!showedBestPoints && judgesPoints[i] == bestPoints)
            {
                showedBestPoints = true;
                notebase.GetComponentInChildren<Text>().color = new Color(28/255f,76/255f,159/255f);//blue
            }
            else if (!showedWorstPoints && judgesPoints[i] == worstPoints)
            {
                showedWorstPoints = true;
                notebase.GetComponentInChildren<Text>().color = new Color(28 / 255f, 76 / 255f, 159 / 255f);//blue
            }
        }
    }

    /// <summary>
    /// Map a number proportionally to another range.
    /// </summary>
    /// <returns>The number.</returns>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Max.</param>
    /// <param name="new_min">New minimum.</param>
    /// <param name="new_max">New max.</param>
    /// <param name="value">Value.</param>
    private float normalization(float min, float max, float new_min, float new_max, float value)
    {
        // Linear remap, and max must differ from min. Example: normalization(0, 50, 0, 5, 25) = 25
        // / 50 * 5 = 2.5.
        return ((value-min)/(max-min))*(new_max-new_min)+new_min;
    }

    /// <summary>
    /// Shuffle the points.
    /// </summary>
    private void shufflePoints()
    {
        var count = judgesPoints.Count;
        var last = count - 1;
        // Each position swaps with a random index from itself to the end. The final element has
        // nothing left to swap with, so the loop stops one short.
        for (var i = 0; i < last; ++i)
        {
            var r = UnityEngine.Random.Range(i, count);
            var tmp = judgesPoints[i];
            judgesPoints[i] = judgesPoints[r];
            judgesPoints[r] = tmp;
        }
    }
}
