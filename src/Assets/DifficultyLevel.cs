/// <summary>
/// Four difficulty settings, from very easy to hard.
/// </summary>
public enum DifficultyLevel
{
    VERY_EASY,
    EASY,
    NORMAL,
    HARD
}
