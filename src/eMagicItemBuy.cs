/// <summary>
/// How a magic item is paid for: ad_only, ads or coin.
/// </summary>
public enum eMagicItemBuy
{
    ad_only,
    ads,
    coin,
}
