/// <summary>
/// Game modes: single player, hotseat or practice.
/// </summary>
public enum GameType
{
    SINGLEPLAYER,
    HOTSEAT,
    PRACTICE_MODE
}
