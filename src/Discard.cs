/*
 * Handles the discard step for the player at turnLogicContainer.currentIndex. Entering calls
 * spadesController.Discard and then waits for a DiscardResponse in the controller queue. When the
 * local player (id 2) selects a card or knocks, the response is enqueued here right away, and a
 * PlayerDiscardRequestCmd goes to the photon request queue. An AI opponent's response is held back
 * for one second. A processed response adds the card to the discard pile, removes it from the
 * hand, records any knock and passes the turn. end_discard_card then moves on to Knocking or Draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.spades;
using ru.evrevex.spades.core;
using ru.evrevex.spades.models;
using Debug = UnityEngine.Debug;

public class Discard : SpadesUnityLogicAdvanced
{
	/// <summary>
	/// Allows one response to be processed and is cleared as soon as that response is taken.
	/// </summary>
	bool isUpdate;
	
	/// <summary>
	/// Set to 20 only on entries without arguments; otherwise the previous value is kept. It is
	/// passed to on_refresh_timer.
	/// </summary>
	float timerStarCount;

	float df;

	/// <summary>
	/// While set, OnUpdate adds frame time to df until one second has passed, and then enables
	/// isUpdate.
	/// </summary>
	bool singleDelay;

	public Discard()
	{
		
	}
	
	public override void OnEnter (params object[] args)
	{
		isUpdate = false;
		Controller.LogicName = "Discard";
		if (args.Length == 0) {
			timerStarCount = 20f;
		}
		DiscardCard(Controller.turnLogicContainer.currentIndex);
	}

	public override void OnUpdate(params object[] args)
	{
		if (Controller.discardResponseQueue.Count > 0 && isUpdate)
		{
			// Cleared before processing, so each response in the queue needs a new DiscardCard
			// call or delay to be taken.
			isUpdate = false;
			DiscardResponseResult(Controller.discardResponseQueue.Dequeue());
		}

		if (singleDelay)
		{
			df += (float)args[0];
			if (df >= 1.0f)
			{
				singleDelay = false;
				df = 0f;
				isUpdate = true;
			}
		}
	}

	public override void Btn (params object[] args)
	{
		switch((string)args[0])
		{
		case "btn_knock":
			ParentAdvanced.DoGlobalEvent(this, "on_set_active_cards_in_hand", false);
			Controller.DoGlobalEvent(this, "on_set_knock_button", string.Empty);
			Controller.DoGlobalEvent(this, "on_set_layout_anim", -1);
			// The knock discards turnLogicContainer.discardCard. The response is queued locally so
			// the move applies at once, while the same command is kept in requestCmdCollection and
			// sent.
			Controller.discardResponseQueue.Enqueue(new DiscardResponse() {cardId = Controller.turnLogicContainer.discardCard, playerId = 2, action = "knock"});
			var playerDiscardKnockCmd = new PlayerDiscardRequestCmd(Controller, Controller.turnLogicContainer.discardCard, "knock", Controller.round.playerSort);
			Controller.requestCmdCollection.Add(new object[] { playerDiscardKnockCmd });
			Controller.photonRequestQueue.Enqueue(playerDiscardKnockCmd);
			break;
		}
	}

	public override void End (params object[] args)
	{
		switch((string)args[0])
		{
		case "end_card_selected":
			args = args[1] as object[];
			Card card = (Card)args[0];
			// If the card was drawn from the discard pile rather than the stock and is chosen
			// again, it goes back to the hand instead of being discarded.
			if (!Controller.turnLogicContainer.isStockCard && card.CardId == Controller.turnLogicContainer.drawCard) {
				ParentAdvanced.DoGlobalEvent(this, "on_set_player_card_to_hand", (Card)args[0], (string)args[1]);
			} else {
				ParentAdvanced.DoGlobalEvent(this, "on_set_active_cards_in_hand", false);
				Controller.DoGlobalEvent(this, "on_set_knock_button", string.Empty);
				Controller.DoGlobalEvent(this, "on_set_layout_anim", -1);
				Controller.discardResponseQueue.Enqueue(new DiscardResponse() {cardId = card.CardId, playerId = 2, action = string.Empty});
				var playerDiscardRequest = new PlayerDiscardRequestCmd(Controller, card.CardId, string.Empty, Controller.round.playerSort);
				Controller.requestCmdCollection.Add(new object[] { playerDiscardRequest });
				Controller.photonRequestQueue.Enqueue(playerDiscardRequest);
			}
			break;
		case "end_discard_card":
			// knocker_id starts at 0 on each deal and is set to 1 or 2 by a knock in
			// DiscardOperation.
			if (Controller.round.knocker_id == 1 || Controller.round.knocker_id == 2) {
				Controller.SetActiveLogic("Knocking");
			} else {
				Controller.SetActiveLogic("Draw");
			}
			break;
		case "end_timer_is_over":
			args = args[1] as object[];
			if ((string)args[0] == "player_step") {
				ParentAdvanced.DoGlobalEvent(this, "on_set_active_cards_in_hand", false);
				Controller.DoGlobalEvent(this, "on_set_knock_button", string.Empty);
				Controller.DoGlobalEvent(this, "on_set_layout_anim", -1);
			}
			break;
		case "end_sorting_melds":
			// Rediscards after sorting only on the local turn while the hand still has more than
			// 10 cards.
			if (Controller.turnLogicContainer.currentIndex == 2 && Controller.logicContainers[2].HandCards.Count > 10) {
				Debug.Log("end_sorting_melds");
				DiscardCard(Controller.turnLogicContainer.currentIndex);
			}
			break;
		}
	}

	private void DiscardCard(int p)
	{
		// An AI opponent's discard waits one second before processing. Player 2 and online games
		// process on the next frame.
		if (p != 2 && Controller.game.gameType == GameTypes.AI) {
			isUpdate = false;
			df = 0f;
			singleDelay = true;
		} else {
			isUpdate = true;
		}
		Controller.spadesController.Discard(p, Controller.logicContainers[p].HandCards, Controller.turnLogicContainer.drawCard, Controller.turnLogicContainer.isStockCard, Controller.round);
	}

	private void DiscardResponseResult(DiscardResponse result)
	{
		Debug.Log("DiscardResponseResult pId = " + result.playerId + " card = " + result.cardId + " action = " + result.action);
		// The final flag is true only in online games.
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_timer", -1, 20f, timerStarCount, (Controller.game.gameType == GameTypes.ONLINE) ? true : false);
		if (result.playerId == 2) {
			ParentAdvanced.DoGlobalEvent(this, "on_set_active_cards_in_hand", false);
			Controller.DoGlobalEvent(this, "on_set_knock_button", string.Empty);
			Controller.DoGlobalEvent(this, "on_set_layout_anim", -1);
		}
		DiscardOperation(result.playerId, result.cardId, result.action);
		NextPlayer();
	}

	private void NextPlayer()
	{
		Controller.turnLogicContainer.currentIndex++;
		// Alternates turns: from 1 the index becomes 2, and from 2 it becomes 3, which wraps to 1.
		int index = Controller.turnLogicContainer.currentIndex > 2 ? Controller.turnLogicContainer.currentIndex - 2 : Controller.turnLogicContainer.currentIndex;
		Controller.turnLogicContainer.currentIndex = index;
		Controller.game.leader = index;
	}

	private void DiscardOperation(int playerId, string cardId, string action)
	{
		Controller.discardPile.Add(cardId);
		// Maps player id 2 to players[0] and player id 1 to players[1].
		int playerIndex = playerId == 2 ? 0 : playerId;
		Controller.DoGlobalEvent(this, "on_set_discard_count", Controller.discardPile.Count);
		if (Controller.game.gameType == GameTypes.ONLINE && Controller.players[playerIndex].PlayerType == PlayerTypes.ONLINE) {
			Debug.Log(Controller.logicContainers[playerId].HandCards);
			Debug.Log(Controller.logicContainers[playerId].HandCards.Count);
			// For an online opponent, the first entry is removed instead of the card id.
			Controller.hands[playerId].RemoveAt(0);
			Controller.logicContainers[playerId].HandCards.RemoveAt(0);
		} else {
			// Otherwise the card is removed by id and the melds are re-sorted with the round's
			// sort mode.
			Controller.hands[playerId].Remove(cardId);
			Controller.logicContainers[playerId].HandCards.Remove(new Card(cardId));
			Mod("mod_sorting_melds", new object[] { Controller.round.playerSort, "key" });
		}
		if (action == "knock") {
			Debug.Log(Controller.round.turn_number);
			// Recorded here and read by end_discard_card to choose Knocking.
			Controller.round.knocker_id = playerId;
		}
		if (playerId == 1) {
			ParentAdvanced.DoGlobalEvent(this, "on_discard_opponent_card", playerId, cardId, action);
		} else if (playerId == 2) {
			ParentAdvanced.DoGlobalEvent(this, "on_discard_player_card", playerId, cardId, action);
		}
	}
}
