/// <summary>
/// Currency: cash shop rows whose id starts with "cash" sell Crystal; a shop-buy row's price is paid
/// in Gold (0) or Crystal (1).
/// </summary>
public enum GoodsType
{
    Gold = 0,
    Crystal = 1,
}
