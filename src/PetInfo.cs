/// <summary>
/// PetTable row; InnateAbility and PublicAbility hold TableAbility ids.
/// </summary>
public class PetInfo
{
    public string Id;
    public string nameId;
    public int group;
    public string[] InnateAbility;
    public string[] PublicAbility;
}
