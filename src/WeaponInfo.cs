/// <summary>
/// WeaponTable row; InnateAbility and PublicAbility hold TableAbility ids.
/// </summary>
public class WeaponInfo
{
    public string Id;
    public string nameId;
    public int group;
    public string[] InnateAbility;
    public string[] PublicAbility;
    public string modelName;
    public string aniControllerName;
}
