/// <summary>
/// Lobby screens. Each name is the DoozyUI element name in the "MainMenu" category.
/// </summary>
public enum eLobbyUI
{
    CoinShop,
    JewelShop,
    DailyBonus,
    DailyBonusOsx,
    Play,
    LevelSuccess,
    MagicItemExtracard,
    MagicItemJokercard,
    MagicItemMultiplier,
}
