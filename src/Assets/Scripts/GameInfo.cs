/*
 * Holds the state of one competition over a list of hills: the loaded hill's data, each
 * competitor's result (humans, plus generated bots in single-player), whose human turn it is, and
 * the round type. Positions live on the shared PlayerScore objects and are written only by
 * sortPlayersByScore, through getScore, getGlobalData or predictHumanPosition.
 * deletePlayersFromList, setGlobalScore and addExpAndMoney read whatever positions the last sort
 * left. generateJumpForBots needs generateBotData to have run first. At the end of SERIES2,
 * setNextRound turns positions into bonus points on globalScore, and nextMap moves to the next
 * hill.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class GameInfo
{
	public GameType gameType;
	public RoundType roundType;
	public string hillPrefab = string.Empty;
	public string hillSectionTag;
	public string hillId;
	public int hillSize;
	public int kPoint;
	public bool isBossGame = false;
	public string hillName;

	/// <summary>
	/// Every competitor of the current round. Humans get unique_id equal to their index in the name
	/// list, and bots come from generateBotData. Sorting replaces it with a sorted copy and
	/// deletePlayersFromList with a filtered one.
	/// </summary>
	private List<PlayerScore> playersData = new List<PlayerScore> ();

	private GenerateBotData botDataGenerator;

	/// <summary>
	/// Index into humanPlayersOrder, not a player id; humanPlayersOrder[turnHumanId] is the
	/// unique_id of the human whose jump is being recorded.
	/// </summary>
	private int turnHumanId;
	private int countHumansPlayers;

	private Globals globals;
	private UserPreferences userPreferences;

	/// <summary>
	/// Indexed by a hotseat player's unique_id in setSkin, so ids 0 to 7 fit both arrays.
	/// </summary>
	public int[] maleSkins = new int[10]{1, 19, 3, 5, 7, 1, 19, 3, 5, 7};
	public int[] femaleSkins = new int[8]{2, 4, 6, 8, 2, 4, 6, 8};

    private List<string> humanPlayerNames;
	private List<string> hillsId;
	private int currentHill;

	/// <summary>
	/// Standings across hills, one entry per unique_id, whose score is the sum of position bonuses
	/// added in setNextRound.
	/// </summary>
	public List<PlayerScore> globalScore = new List<PlayerScore> ();
	public List<int> humanPlayersOrder = new List<int> ();

    /// <summary>
    /// Last recorded human jump, passed to the bot generator; both values stay at -2 until
    /// setHumanScore runs.
    /// </summary>
    private float lastPlayerJumpLength = -2.0f;
    private float lastPlayerScore = -2.0f;

	private bool nextMapFlag = false;

	/// <summary>
	/// hillsId must be set before loadHillData indexes it, and humanPlayerNames before
	/// addHumanPlayers. Game types other than the two switched on leave roundType at its default.
	/// Globals and UserPreferences must already exist in the scene.
	/// </summary>
	public GameInfo (GameType gameType, List<string> hillsId, List<string> humanPlayerNames, bool isBossGame = false)
	{
		this.gameType = gameType; 

		switch(gameType){
		case GameType.SINGLEPLAYER:
			roundType = RoundType.ELIMINATIONS;
			break;
		case GameType.HOTSEAT:
			roundType = RoundType.SERIES1;
			break;
		}

		this.hillsId = hillsId;
		this.isBossGame = isBossGame;

		globals = UnityEngine.Object.FindObjectOfType<Globals> ();
		userPreferences =  UnityEngine.Object.FindObjectOfType<UserPreferences>();

		currentHill = 0;
		loadHillData ();

        this.humanPlayerNames = humanPlayerNames;
		addHumanPlayers ();
	}

	/// <summary>
	/// In hotseat, unique_id 0 keeps the local player's own skin. Every other player gets a skin
	/// from the array for the local player's gender, indexed by their unique_id; for example,
	/// unique_id 2 with a male profile gets maleSkins[2].
	/// </summary>
	public void setSkin(){
		switch (gameType) {
		case GameType.SINGLEPLAYER:
		case GameType.PRACTICE_MODE:
			UnityEngine.Object.FindObjectOfType<SpineAttachmentController> ().SetCurrentPlayerSkin();
			break;
		case GameType.HOTSEAT:
			int skin_id = -1;
			if (globals.gameInfo.getHumanData ().unique_id == 0) {
				UnityEngine.Object.FindObjectOfType<SpineAttachmentController> ().SetCurrentPlayerSkin();
			} else {
				if (userPreferences.playerData.playerGender == Globals.GENDER.MALE) {
					skin_id = maleSkins [humanPlayersOrder [turnHumanId]];
				} else {
					skin_id = femaleSkins [humanPlayersOrder [turnHumanId]];
				}
					
				UnityEngine.Object.FindObjectOfType<SpineAttachmentController> ().SetSkinSet (skin_id);
			}

		break;
		}
	}

	/// <summary>
	/// Reopens the hills INI resource on each call. Missing keys fall back to an empty string or
	/// "0", but a non-numeric hillSize or constructionPoint makes int.Parse throw.
	/// </summary>
	private void loadHillData(){
		hillId = hillsId [currentHill];
		hillSectionTag = "skocznia_" + hillId;

		INIParser ini = new INIParser();
		TextAsset textAsset = Resources.Load ("Hills/hills") as TextAsset;
		ini.Open(textAsset);

		hillPrefab = ini.ReadValue (hillSectionTag, "prefab", string.Empty);
		hillSize = int.Parse (ini.ReadValue (hillSectionTag, "hillSize", "0"));
		kPoint = int.Parse (ini.ReadValue (hillSectionTag, "constructionPoint", "0"));
		hillName = ini.ReadValue (hillSectionTag, "name", string.Empty);

		ini.Close();
	}

	/// <summary>
	/// Appends without clearing playersData, so it relies on starting from an empty list. Turn
	/// order starts as 0..n-1.
	/// </summary>
	private void addHumanPlayers(){
		humanPlayersOrder.Clear ();
		for (int i = 0; i < humanPlayerNames.Count; i++) {
			PlayerScore score = new PlayerScore (humanPlayerNames [i], null, 0, 0, 0);
			score.unique_id = i;

			playersData.Add (score);
			humanPlayersOrder.Add (i);
		}

		turnHumanId = 0;
		countHumansPlayers = humanPlayerNames.Count;
	}

	/// <summary>
	/// Clearing playersData also removes the bots, so generateBotData must run again for
	/// single-player.
	/// </summary>
	public void resetGame(){

		currentHill = 0;
		loadHillData ();

		switch(gameType){
		case GameType.SINGLEPLAYER:
			roundType = RoundType.ELIMINATIONS;
			break;
		case GameType.HOTSEAT:
			roundType = RoundType.SERIES1;
			break;
		}

        playersData.Clear();
        globalScore.Clear();

		addHumanPlayers ();
	}

	/// <summary>
	/// The generator is kept because generateJumpForBots uses it in every later round.
	/// </summary>
	public void generateBotData(){
		if (gameType != GameType.SINGLEPLAYER) {
			return;
		}

		botDataGenerator = new GenerateBotData (hillId, hillSectionTag);
		List<BotScore> botsData = botDataGenerator.generateNewBotsData ();

		for (int i = 0; i < botsData.Count; i++) {
			playersData.Add (botsData [i]);
		}
	}

	// setting human score and returing if next player 
	// or next round will start.
	public bool setHumanScore(float playerJumpLength, float playerScore){
        // Finds the current human by unique_id and writes the jump into dist1 (ELIMINATIONS,
        // SERIES1) or dist2 (SERIES2), replacing score; the local hill record is then updated and
        // saved.
        for (int i = 0; i < playersData.Count; i++)
        {
            if (playersData[i] is BotScore) { continue; }

			if (playersData[i].unique_id == humanPlayersOrder[turnHumanId])
			{
				switch (roundType)
				{
				case RoundType.ELIMINATIONS:
					playersData[i].dist1 = playerJumpLength;
					playersData[i].score = playerScore;
					break;
				case RoundType.SERIES1:
					playersData[i].dist1 = playerJumpLength;
					playersData[i].score = playerScore;
					break;
				case RoundType.SERIES2:
					playersData[i].dist2 = playerJumpLength;
					playersData[i].score = playerScore;
					break;
				}
				userPreferences.playerData.recordsManager.setNewLocalRecord(hillId, playerJumpLength);
				userPreferences.Save();
			}
            lastPlayerJumpLength = playerJumpLength;
            lastPlayerScore = playerScore;
        }

		// With three humans, the first two calls return false and the third returns true, wrapping
		// the turn back to the first human.
		turnHumanId += 1;
		if (turnHumanId >= countHumansPlayers) {
			turnHumanId = 0;
			return true;
		} else {
        		return false;
		}
	}

	// making fake is made for getting information
	// about wining position
	public int predictHumanPosition(float playerJumpLength, float playerScore){
		// Writes the candidate jump into the current human's entry, re-sorts so positions are
		// reassigned, reads that position and then restores score and distances; playersData keeps
		// the new order.
		PlayerScore score = getHumanData ();
		float prev_score = score.score;
		float prev_dist1 = score.dist1;
		float prev_dist2 = score.dist2;

		switch (roundType) {
		case RoundType.ELIMINATIONS:
			score.dist1 = playerJumpLength;
			score.score = playerScore;
			break;
		case RoundType.SERIES1:
			score.dist1 = playerJumpLength;
			score.score = playerScore;
			break;
		case RoundType.SERIES2:
			score.dist2 = playerJumpLength;
			score.score = playerScore;
			break;
		}
		playersData = sortPlayersByScore (playersData);


		score.score = prev_score;
		score.dist1 = prev_dist1;
		score.dist2 = prev_dist2;

		return score.position;
	}

	/// <summary>
	/// Returns null when no non-bot entry matches the current turn, for example after
	/// deletePlayersFromList removed that human.
	/// </summary>
	public PlayerScore getHumanData(){
        for (int i = 0; i < playersData.Count; i++)
        {
            if (playersData[i] is BotScore) { continue; }
            if (playersData[i].unique_id == humanPlayersOrder[turnHumanId]) { return playersData[i]; }
        }

		return null;
	}

	/// <summary>
	/// Cutoff used by deletePlayersFromList; any other round type gives 0, which keeps nobody since
	/// positions start at 1.
	/// </summary>
	public int getMaxWiningPosition(){
		switch (roundType) {
		case RoundType.ELIMINATIONS:
			return 50;
		case RoundType.SERIES1:
			return 30;
		case RoundType.SERIES2:
			return 75;
		}
		return 0;
	}

	public float predictFirstPlace(){
		// bestScore starts at float.MinValue so any score replaces it; bots and the other humans
		// compete, while the current human's score is kept apart.
		float humanScore = 0, bestScore = float.MinValue;

		for (int i = 0; i < playersData.Count; i++) {
			if (playersData [i] is BotScore) {
				if (playersData [i].score >= bestScore) {
					bestScore = playersData [i].score;
				}
				continue;
			}
			if (playersData [i].unique_id == humanPlayersOrder [turnHumanId]) {
				humanScore = playersData [i].score;
				continue;
			}
			if (playersData [i].score >= bestScore) {
				bestScore = playersData [i].score;
			}
		}


		float diff = bestScore - humanScore;
		diff -= 52.5f;
		Debug.Log ("Predict 1st place: best_score=" + bestScore + 
			" your_score=" + humanScore +
			" diff_without_judges_points=" + diff);
		
		// Converts the point gap into a jump length on this hill and rounds to the nearest half
		// metre: 97.3 doubles to 194.6, rounds to 195 and halves to 97.5. A result of zero or less
		// becomes 0.
		float length = CalculateKPoints.getJumpLengthFromPoints (hillSize, kPoint, (diff));
		length = (float)System.Math.Round (length * 2.0f, MidpointRounding.AwayFromZero) / 2;
		if (length <= 0) {
			length = 0;
		}
		return length;
	}

	/// <summary>
	/// Only single-player eliminations and first series reset the humans' dist1 and score; SERIES2
	/// leaves them untouched.
	/// </summary>
	public void clearHumanPlayerData(){
		if (gameType == GameType.SINGLEPLAYER) {
			if (roundType == RoundType.ELIMINATIONS || roundType == RoundType.SERIES1) {
				for (int i = 0; i < playersData.Count; i++) {
					if (playersData [i] is BotScore) { continue; }
					playersData [i].dist1 = 0;
					playersData [i].score = 0;
				}
			}
		}
	}

	/// <summary>
	/// Each bot gets a result for the current round, with the last human jump length as input.
	/// </summary>
	public void generateJumpForBots(){
		Debug.Log (roundType);
		for (int i = 0; i < playersData.Count; i++) {
			if (playersData [i] is BotScore) {
				botDataGenerator.getNextScoreForBot (playersData [i] as BotScore, lastPlayerJumpLength, roundType);
			}
		}
	}

	/// <summary>
	/// Sorting also writes position on every entry, which later calls read.
	/// </summary>
	public List<PlayerScore> getScore(){
		playersData = sortPlayersByScore (playersData);
		return playersData;
	}

		
	/// <summary>
	/// Tied players share a position, so more players than the cutoff can stay; with a cutoff of
	/// 30, two players tied at 30 both stay.
	/// </summary>
	public void deletePlayersFromList(){
		List<PlayerScore> filteredPlayers = new List<PlayerScore> ();
		int maxPos = getMaxWiningPosition ();

		for (int i = 0; i < playersData.Count; i++) {
			if (playersData [i].position <= maxPos) {
				// wliczamy te osoby którę wygrają następną rundę
				filteredPlayers.Add (playersData [i]);
			}
		}

		playersData = filteredPlayers;
	}

	/// <summary>
	/// Orders by score, then by the round's distance, and gives dense positions where entries equal
	/// in both share a place. For example, 120/100 m, 120/100 m and 110/98 m get positions 1, 1 and
	/// 2.
	/// </summary>
	private List<PlayerScore> sortPlayersByScore(List<PlayerScore> players){

        switch (roundType)
		{
		case RoundType.ELIMINATIONS:
		case RoundType.SERIES1:
			players = players.OrderByDescending(x => x.score).ThenByDescending(x => x.dist1).ToList();
			break;
		case RoundType.SERIES2:
            players = players.OrderByDescending(x => x.score).ThenByDescending(x => x.dist2).ToList();
            break;
		}

		// nadawanie pozycji
		int position = 1;
		// Each entry but the last gets the running position, which advances after an entry that
		// differs from its successor.
		for (var i = 0; i < players.Count - 1; i++)
		{
			players[i].position = position;

			bool changePos = true;
			switch (roundType)
			{
			case RoundType.ELIMINATIONS:
			case RoundType.SERIES1:
				if (players[i].dist1 == players[i + 1].dist1 && players[i].score == players[i+1].score)
				{
					changePos = false;
				}
				break;
			case RoundType.SERIES2:
				if (players[i].dist2 == players[i + 1].dist2 && players[i].score == players[i+1].score)
				{
					changePos = false;
				}
				break;
			}

			if (changePos)
			{
				position += 1;
			}
		}

		// jeden gracz (lub żaden) nie ma z kim się porównać
		if (players.Count < 2)
		{
			players.ForEach(p => p.position = position);
			return players;
		}

		// The last entry has no successor in the loop, so it copies the previous position, or
		// takes one more when it differs.
		switch (roundType)
		{
		case RoundType.ELIMINATIONS:
		case RoundType.SERIES1:
			if (players[players.Count - 2].dist1 == players[players.Count - 1].dist1 && players[players.Count - 2].score == players[players.Count - 1].score)
			{
				// ostatnia pozycja musi być tyl samo co przedostatnia
				players[players.Count - 1].position = players[players.Count - 2].position;
			}
			else
			{
				// ostatnia pozycja musi być tyl samo co przedostatnia + 1
				players[players.Count - 1].position = players[players.Count - 2].position + 1;
			}
			break;
		case RoundType.SERIES2:
			if (players[players.Count - 2].dist2 == players[players.Count - 1].dist2 && players[players.Count - 2].score == players[players.Count - 1].score)
			{
				// ostatnia pozycja musi być tyl samo co przedostatnia
				players[players.Count - 1].position = players[players.Count - 2].position;
			}
			else
			{
				// ostatnia pozycja musi być tyl samo co przedostatnia + 1
				players[players.Count - 1].position = players[players.Count - 2].position + 1;
			}
			break;
		}

		return players;
	}

	/// <summary>
	/// The order is ELIMINATIONS, SERIES1, SERIES2. After SERIES2 the game ends on the last hill;
	/// otherwise it restarts at ELIMINATIONS (single-player) or SERIES1 (hotseat) and raises
	/// nextMapFlag. END_GAME comes back unchanged.
	/// </summary>
	public RoundType setNextRound(){
		switch (roundType) {
		case RoundType.ELIMINATIONS:
			roundType = RoundType.SERIES1;
			break;
		case RoundType.SERIES1:
			roundType = RoundType.SERIES2;
			break;
		case RoundType.SERIES2:
			if (getCurrentMap () == getMaxMaps ()) {
				roundType = RoundType.END_GAME;
			} else {
				switch (gameType) {
				case GameType.SINGLEPLAYER:
					roundType = RoundType.ELIMINATIONS;
					break;

				case GameType.HOTSEAT:
					roundType = RoundType.SERIES1;
					break;
				}
				nextMapFlag = true;
			}

			// set new player
			for (int i = 0; i < playersData.Count; i++) {
				PlayerScore refPlayer = null;
				for (int j = 0; j < globalScore.Count; j++) {
					if (playersData [i].unique_id == globalScore [j].unique_id) {
						refPlayer = globalScore [j];
						break;
					}
				}
				if (refPlayer == null) {
					refPlayer = new PlayerScore (playersData [i].playerName, playersData [i].avatar, 0, 0, 0);
					refPlayer.unique_id = playersData [i].unique_id;
					globalScore.Add (refPlayer);
				}
				setGlobalScore (refPlayer, playersData [i]);
			}
			break;
		}
		return roundType;
	}

	/// <summary>
	/// Adds the normalExp of the first bonus entry whose position matches; positions without an
	/// entry add nothing.
	/// </summary>
	private void setGlobalScore(PlayerScore toSetObject, PlayerScore orginalObject){
		int playerPos = orginalObject.position;

		List<PositionBonus> positionBonus = globals.playerExpInfo.positionBonus;
		for(int i = 0; i < positionBonus.Count; i++){
			if (playerPos == (positionBonus[i].position)) {
				toSetObject.score += positionBonus[i].normalExp;
				break;
			}
		}
	}

	/// <summary>
	/// Returns true once after setNextRound moves to a new hill, then false until the next move.
	/// </summary>
	public bool getNextMapFlag(){
		bool temp = nextMapFlag;
		nextMapFlag = false;
		return temp;
	}

	public int getCurrentMap(){
		return currentHill + 1;
	}

	public int getMaxMaps(){
		return hillsId.Count ();
	}

	/// <summary>
	/// setNextRound raises the flag only while getCurrentMap is below getMaxMaps, so acting on it
	/// keeps currentHill inside hillsId.
	/// </summary>
	public void nextMap(){
		for(int i = 0; i < playersData.Count; i++){
			playersData [i].dist1 = 0;
			playersData [i].dist2 = 0;
			playersData [i].score = 0;
		}
			
		currentHill += 1;
		loadHillData ();
	}

	/// <summary>
	/// Takes the position of the last non-bot entry, which in single-player is the one human;
	/// nothing is granted if no human remains.
	/// </summary>
	public void addExpAndMoney(){
		if (gameType == GameType.SINGLEPLAYER) {
			int position = -1;
			for (int i = 0; i < playersData.Count; i++) {
				if (playersData [i] is BotScore) {
					continue;
				}
				position = playersData [i].position;
			}

			if (position != -1) {
				globals.playerExpInfo.addExp (position, isBossGame);

				userPreferences.playerData.recordsManager.setBestRankingPosition (hillId, position);
				userPreferences.Save ();
			}
		}
	}

	public List<PlayerScore> getGlobalData(){
		globalScore = sortPlayersByScore (globalScore);
		return globalScore;
	}

	/// <summary>
	/// Does not randomize: it refills the order with unique_ids in reverse list order, so with a
	/// list sorted by descending score the lowest-placed player jumps first.
	/// </summary>
	public void shuffleHumanPlayerOrder(bool global){
		if (gameType != GameType.HOTSEAT) {
			return;
		}
		List<PlayerScore> humanPlayers = null;
		if (global) {
			humanPlayers = globalScore;
		} else {
			humanPlayers = playersData;
		}

		humanPlayersOrder.Clear ();

		for(int i = humanPlayers.Count - 1; i >= 0; i--){
			humanPlayersOrder.Add (humanPlayers [i].unique_id);
		}
	}
}
