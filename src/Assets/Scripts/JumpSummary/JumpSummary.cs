/*
 * Fills the human player's jump summary panel after a jump. SummarizeJump writes the name,
 * distance, points and predicted place into the Text children of "PlayerInfo". It shows or hides
 * CanvasGroups by round type, adds distance points to style notes, and then fires the "Enter"
 * animation. Start caches the GameController on "PlayerCamera" so that Pause can forward to its
 * back-button handling. Training and tutorial subclasses override SummarizeJump.
 */
using UnityEngine;
using UnityEngine.UI;

public class JumpSummary : MonoBehaviour
{
    /// <summary>
    /// Indexed by the order of Text components under "PlayerInfo": 0 name, 1 first or only
    /// distance, 2 second distance, 3 points, 4 place.
    /// </summary>
    protected Text[] info;
    protected GameObject notes;

    protected PlayersOrder order;

    protected GameController gameController;

    public void PlaySound()
    {
        AudioController audioController = FindObjectOfType<AudioController>();
        audioController.Play("snd_button", null, true, false);
    }

    public virtual void SummarizeJump(float jumpQuality, float flightStability, LandType landType, int hillSize, int pointK, float jumpLength)
    {
        Globals globals = FindObjectOfType<Globals>();

        this.notes = GameObject.Find("UI_Notes_Group");

        this.info = GameObject.Find("PlayerInfo").GetComponentsInChildren<Text>();

        PlayerScore playerScore = globals.gameInfo.getHumanData();

        this.info[0].text = playerScore.playerName;

		// ELIMINATIONS and SERIES1 show only group 0, with this jump's distance in slot 1. Other
		// rounds also show group 2: slot 2 gets this jump, slot 1 gets the first-round distance
		// (dist1), and slot 3 gets the score carried so far.
		if (globals.gameInfo.roundType == RoundType.ELIMINATIONS || globals.gameInfo.roundType == RoundType.SERIES1)
		{
			this.info [1].text = jumpLength.ToString () + " m";
			GetComponentsInChildren<CanvasGroup> () [0].alpha = 1.0f;
			GetComponentsInChildren<CanvasGroup> () [1].alpha = 0.0f;
			GetComponentsInChildren<CanvasGroup> () [2].alpha = 0.0f;

		} else
		{
			this.info [2].text = jumpLength.ToString () + " m";
			GetComponentsInChildren<CanvasGroup> () [0].alpha = 1.0f;
			GetComponentsInChildren<CanvasGroup> () [1].alpha = 0.0f;
			GetComponentsInChildren<CanvasGroup> () [2].alpha = 1.0f;

			this.info [1].text = playerScore.dist1.ToString() + " m";
			this.info [3].text = playerScore.score.ToString ();
		}



        // Total is the K-point distance score plus the style notes, clamped so a negative sum
        // shows as 0.
        float playerOverallPoints = (CalculateKPoints.getKPoints(hillSize, pointK, jumpLength)) + (notes.GetComponent<CalculateNotes>().calculateNotes(jumpQuality, flightStability, landType));
        if (playerOverallPoints <= 0)
        {
            playerOverallPoints = 0;
        }
        // In SERIES2, slot 3 already holds the earlier score, so the new points are added to it.
        // For example, "120.5" plus 98.0 gives "218.5". Otherwise slot 3 shows only this jump's
        // points.
        if (info[3].text != string.Empty && globals.gameInfo.roundType == RoundType.SERIES2)
		{
			info [3].text = (float.Parse (info [3].text) + playerOverallPoints).ToString ("F1");
		} else
		{
			info[3].text = playerOverallPoints.ToString("F1");
		}

		notes.GetComponent<CalculateNotes>().showNotes();

        // Predicts the place from this distance and the total parsed back from slot 3. In single
        // player, the worst winning position is shown as 1.
        int humanPosition = globals.gameInfo.predictHumanPosition(jumpLength, float.Parse(info[3].text));
        if (globals.gameInfo.gameType == GameType.SINGLEPLAYER && humanPosition == globals.gameInfo.getMaxWiningPosition())
            humanPosition = 1;
        info[4].text = humanPosition.ToString();
        
        GetComponentInChildren<Animator>().SetTrigger("Enter");

    }

    /// <summary>
    /// Returns the colour with alpha set to 1 when turn is true, or to 0 otherwise.
    /// </summary>
    private Color turnOffOnAlpha(Color color, bool turn)
    {
        if (turn == false)
            color.a = 0f;
        else
            color.a = 1f;

        return color;
    }

    public void Pause()
    {
        gameController.OnBackButtonPressed();
    }

    void Start()
    {
        gameController = GameObject.Find("PlayerCamera").GetComponent<GameController>();
    }
}
