/// <summary>
/// Medal kinds, none then bronze, silver and gold.
/// </summary>
public enum MEDAL_TYPE
{
    NONE,
    BRONZE,
    SILVER,
    GOLD
}
