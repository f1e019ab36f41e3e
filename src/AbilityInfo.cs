/// <summary>
/// TableAbilityInfo row: how a stat is named and shown.
/// </summary>
public class AbilityInfo
{
    public string Id;
    public string nameId;
    public int code;
    public int groupId;
    public int probability;
    public string iconName;
    public string expId;
    public string valueExpId;
}
