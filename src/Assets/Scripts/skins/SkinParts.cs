/// <summary>
/// Skin slots that items are bought for: helmet, torso, foot.
/// </summary>
public enum SkinParts
{
    Helmet,
    Torso,
    Foot
}
