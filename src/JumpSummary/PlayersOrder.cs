/*
 * Fills a round's standings table and, when its button is pressed, decides where the game goes.
 * Show builds one coloured row per PlayerScore and stores the cut-off and human places that
 * OnNextButtonClick reads, so Show must run first. The click then ends the game, loads GameRoom
 * for the next map, or destroys this window's root and resets play.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayersOrder : MonoBehaviour
{
    //Wiersz rankingu: pozycja, nazwa, odległości, punkty
    public GameObject playersRow;

    public Color rowColor = Color.white;
    public Color playerRowColor = new Color(28 / 255f, 76 / 255f, 159 / 255f);
    public Color eliminatedRowColor = new Color(0.5f, 0.5f, 0.5f);

    int winingPosition;
    int humanPosition;

    public void Show(List<PlayerScore> order, string playerName, int winingPosition, RoundType roundType, int humanPosition)
    {
        this.winingPosition = winingPosition;
        this.humanPosition = humanPosition;

        for (int i = 0; i < order.Count; i++)
        {
            PlayerScore player = order[i];
            GameObject row = Instantiate(playersRow, transform);
            // The row prefab needs at least five Text children, read in hierarchy order; fewer
            // makes the indexing below throw.
            Text[] texts = row.GetComponentsInChildren<Text>();

            texts[0].text = player.position.ToString();
            texts[1].text = player.playerName;
            texts[2].text = player.dist1.ToString() + " m";
            // Only SERIES2 shows the second distance; other rounds leave that column empty.
            texts[3].text = roundType == RoundType.SERIES2 ? player.dist2.ToString() + " m" : string.Empty;
            texts[4].text = player.score.ToString("F1");

            //Gracz wyróżniony, odpadający wyszarzeni
            Color color = player.position <= winingPosition ? rowColor : eliminatedRowColor;
            // Rows up to winingPosition keep rowColor and later ones go grey (with winingPosition
            // 30, place 31 is grey); the player's own row then takes playerRowColor, and a
            // BotScore never counts as the player even with the same name.
            if (player.playerName == playerName && !(player is BotScore))
            {
                color = playerRowColor;
            }
            foreach (Text text in texts)
            {
                text.color = color;
            }
        }
    }

    //Wywoływane przez przycisk okna
    public void OnNextButtonClick()
    {
        Globals globals = FindObjectOfType<Globals>();
        GameInfo gameInfo = globals.gameInfo;
        // Only SINGLEPLAYER can end early: humanPosition 31 with winingPosition 30 is eliminated,
        // 30 is not.
        bool humanEliminated = gameInfo.gameType == GameType.SINGLEPLAYER && humanPosition > winingPosition;

        if (gameInfo.roundType == RoundType.END_GAME || humanEliminated)
        {
            if (gameInfo.gameType == GameType.SINGLEPLAYER)
            {
                if (humanEliminated)
                {
                    globals.playerExpInfo.addExp(humanPosition, gameInfo.isBossGame);
                }
                else
                {
                    gameInfo.addExpAndMoney();
                }
                FindObjectOfType<DecideNextScreen>().WhatNext();
                Instantiate(Resources.Load("UI/UI_EndGame"));
            }
            else
            {
                //Menu otworzy panel rywalizacji
                ChangeScene("MainMenu");
            }
            return;
        }

        if (gameInfo.getNextMapFlag())
        {
            gameInfo.nextMap();
            gameInfo.getGlobalData();
            gameInfo.shuffleHumanPlayerOrder(true);
            ChangeScene("GameRoom");
            return;
        }

        gameInfo.shuffleHumanPlayerOrder(false);
        Destroy(transform.root.gameObject);
        FindObjectOfType<GameController>().ResetGamePlay();
    }

    void ChangeScene(string sceneName)
    {
        // Made with new, so Unity never runs its Start; calling Start here is what finds the
        // LoadingCanvasController before ChangeScene.
        ChangeSceneScript s = new ChangeSceneScript();
        s.Start();
        s.ChangeScene(sceneName);
    }
}
