/// <summary>
/// A computer competitor's score that starts at zero distances and score and carries its id,
/// ZoneInfo and JudgesInfo.
/// </summary>
public class BotScore : PlayerScore
{
    public ZoneInfo zone;
    public JudgesInfo judges;

    public BotScore(int unique_id, string name, string avatar, ZoneInfo zone, JudgesInfo judges)
        : base(name, avatar, 0, 0, 0)
    {
        this.unique_id = unique_id;
        this.zone = zone;
        this.judges = judges;
    }
}
