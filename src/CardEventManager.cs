/// <summary>
/// The kinds of card an event comes from (0 is a plain card).
/// </summary>
public class CardEventManager
{
	public const int NormalC = 0;
	public const int BombC = 8;
	public const int BrushC = 12;
}
