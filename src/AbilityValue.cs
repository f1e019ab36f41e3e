/// <summary>
/// TableAbility row: the value of one stat at each level (index = level).
/// </summary>
public class AbilityValue
{
    public string Id;
    public string infoId;
    public float[] levelValue;
}
