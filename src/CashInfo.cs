/// <summary>
/// CashShopTable row: value is the amount sold, buyValue its price.
/// </summary>
public class CashInfo
{
    public string Id;
    public string iconName;
    public int value;
    public int buyValue;
}
