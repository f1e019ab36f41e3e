/// <summary>
/// CharacterTable row; InnateAbility and PublicAbility hold TableAbility ids.
/// </summary>
public class CCharacterInfo
{
    public string Id;
    public string nameId;
    public int group;
    public string[] InnateAbility;
    public string[] PublicAbility;
    public string modelName;
}
