/// <summary>
/// Round kinds: qualification, eliminations, two series, game end and training.
/// </summary>
public enum RoundType
{
    QUALIFY,
    ELIMINATIONS,
    SERIES1,
    SERIES2,
    END_GAME,
    TRAINING
}
