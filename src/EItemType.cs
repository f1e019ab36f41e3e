/// <summary>
/// ItemTable rows whose id starts with "item" are shop items; the others (drop001..) are drops.
/// </summary>
public enum EItemType
{
    Item = 0,
    Drop = 1,
}
