using game.define;
using UnityEngine;

/// <summary>
/// Carries out a tap's result: a card that moves goes onto the open pile and scores, and the turn is counted;
/// a miss breaks the combo; a swing shakes the card.
/// </summary>
public static class C_CardEventManager
{
	public static void sendEvent(CardEvent ev, object sender, int kind, CardData card)
	{
		switch (ev)
		{
		case CardEvent.CARD_MOVE:
			Game.C_gameData.m_combo++;
			Game.C_gameData.m_maxCombo = System.Math.Max(Game.C_gameData.m_maxCombo, Game.C_gameData.m_combo);
			Game.C_gameData.m_removedCount++;
			Game.C_gameData.addScore(100 * Game.C_gameData.m_combo, Game.C_gameData.m_isDoubleScore);
			Game.C_undoWindow.m_lastMoved = card;
			Game.C_undoWindow.m_lastOpen = Game.C_shuffleCard;
			Game.C_shuffleCard = card;
			card.m_isbRemove = true;
			Game.showCard(card, false);
			if (GLOBAL_SM.EFF_ON)
			{
				AudioController.Play(SOUND_TYPE.INGAME_EFF2);
			}
			Game.countTurn();
			break;
		case CardEvent.CLICK_MISS:
			Game.C_gameData.m_combo = 0;
			if (GLOBAL_SM.EFF_ON)
			{
				AudioController.Play(SOUND_TYPE.INGAME_EFF3);
			}
			break;
		case CardEvent.CARD_SWING:
			Debug.Log("[Card] swing " + card.m_posX + "," + card.m_posY + "," + card.m_posZ);
			break;
		}
	}
}
