/// <summary>
/// ItemTable row: modelName is the DropItem prefab name, value the item's numbers (for drops,
/// value[0] is the heal or cooling percent, or the gold amount).
/// </summary>
public class ShopItemInfo
{
    public string Id;
    public string modelName;
    public float[] value;
}
