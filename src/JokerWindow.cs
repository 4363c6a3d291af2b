/// <summary>
/// A joker bought: it becomes the open card, and any free card goes onto it.
/// </summary>
public class JokerWindow
{
	public void ClickBuy()
	{
		CardData joker = new CardData();
		joker.init(0, 0, 0, CardCommon.TYPE_JOKER_CARD, CardCommon.CARD_NUMBER_JOKER, false, false);
		Game.C_shuffleCard = joker;
	}
}
