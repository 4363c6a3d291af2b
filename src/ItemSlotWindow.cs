/// <summary>
/// The in-game items of the item slots: the hammer breaks a card, the wand changes its number, the magnet
/// pulls it onto the open pile.
/// </summary>
public class ItemSlotWindow
{
	public const int HAMMER_ITEM_ID = 0;
	public const int NUMBERCHANGE_ITEM_ID = 1;
	public const int MAGNET_ITEM_ID = 2;
}
