/// <summary>
/// Shop-buy kind, picked by the fifth character of the row id (0 to 4, anything else Skill).
/// </summary>
public enum BuyType
{
    Gacha,
    Weapon,
    Character,
    Pet,
    Item,
    Skill,
}
