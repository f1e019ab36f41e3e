/// <summary>
/// SkillTable row; InnateAbility and PublicAbility hold TableAbility ids, coolTime is in seconds.
/// </summary>
public class SkillInfo
{
    public string Id;
    public string nameId;
    public int group;
    public string[] InnateAbility;
    public string[] PublicAbility;
    public string modelName;
    public float coolTime;
}
