/// <summary>
/// The game's alarms; the card purchase alarm offers more cards when the deck runs out.
/// </summary>
public class AlarmWindow
{
	public FlCardPurchaseAlarm C_flCardPurchaseAlarm = new FlCardPurchaseAlarm();
}
