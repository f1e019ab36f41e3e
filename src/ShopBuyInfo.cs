/// <summary>
/// ShopBuyTable row: the price (value, paid in goodsType) of the target id.
/// </summary>
public class ShopBuyInfo
{
    public string Id;
    public string targetId;
    public float value;
    public GoodsType goodsType;
    public string expId;
}
