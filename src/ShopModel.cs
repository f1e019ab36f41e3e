/// <summary>
/// What a shop grant adds to: owned weapons, character skins or pets.
/// </summary>
public enum ShopModel
{
    Weapon,
    Character,
    Pet,
}
