/// <summary>
/// Kind of hit; the enum has a single value, Normal.
/// </summary>
public enum HitType
{
    Normal,
}
