/// <summary>
/// Character states; a character may carry several at once.
/// </summary>
[System.Flags]
public enum Debuff
{
    None = 0,
    Blaze = 1,
    Freezing = 2,
    Poison = 4,
    Stun = 8,
    Fetters = 16,
    Slow = 32,
}
