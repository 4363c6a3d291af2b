/// <summary>
/// Shop upgrades. The values index SHOP.SHOP_PURCHASED, so they match SHOP.HOLD_PLUS to SHOP.SCOREUP.
/// </summary>
public enum eShopItem
{
    HOLD_PLUS = 0,
    HIGHLIGHT = 1,
    LIFEUP = 2,
    COINUP = 3,
    FLIP = 4,
    SCOREUP = 5,
}
