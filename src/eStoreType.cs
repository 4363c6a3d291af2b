/// <summary>
/// In-app products. Each name is a StoreData id; invalid matches none.
/// </summary>
public enum eStoreType
{
    invalid,
    jewel_50,
    jewel_110,
    jewel_235,
    jewel_625,
    jewel_1450,
    no_ads,
}
