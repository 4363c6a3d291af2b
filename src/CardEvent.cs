/// <summary>
/// What a tap on a card does: it moves onto the open pile, or misses and the card swings.
/// </summary>
public enum CardEvent
{
	CARD_MOVE,
	CLICK_MISS,
	CARD_SWING,
}
