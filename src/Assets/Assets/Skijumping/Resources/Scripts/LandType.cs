/// <summary>
/// Landing outcomes, from a fall through weak and full landfall to telemark.
/// </summary>
public enum LandType
{
    FallDown,
    LandfallWeak,
    Landfall,
    TelemarkWeak,
    Telemark
}
