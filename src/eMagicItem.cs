/// <summary>
/// The three magic items: extracard, jokercard and multiplier.
/// </summary>
public enum eMagicItem
{
    extracard,
    jokercard,
    multiplier,
}
