/*
 * Runs the draw phase of a two-player turn, either starting a fresh turn or resuming one, then
 * asks the shared controller to draw for the seat in Controller.turnLogicContainer.currentIndex.
 * Draw results arrive through Controller.drawResponseQueue, filled locally by the buttons here,
 * and OnUpdate hands them one at a time to DrawResponseResult. That method either moves the card
 * into a hand or passes the turn to the other seat. The isUpdate flag gates the queue and DrawCard
 * reopens it; in single games a one-second delay holds back responses for seats other than 2. An
 * end_draw_card event moves on to Discard, and a stock of two cards or fewer ends the round and
 * returns to Deal.
 */
using System.Linq;
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using ru.evrevex.spades.callbacks;
using ru.evrevex.spades.controllers;

public class Draw : SpadesUnityLogicAdvanced {

  /// <summary>
  /// Gate for the draw response queue; it is cleared before each response is handled, so a second
  /// queued response waits until DrawCard opens the gate again.
  /// </summary>
  bool isUpdate;

  /// <summary>
  /// Start value passed to on_refresh_timer alongside the 20-second turn length: 20 on a fresh
  /// turn, or the resumed value when entering online with arguments.
  /// </summary>
  float timerStarCount;
  /// <summary>
  /// Seconds accumulated towards the one-second single-game delay.
  /// </summary>
  float df;
  /// <summary>
  /// True while that delay runs; OnUpdate clears it and opens isUpdate once df reaches 1.
  /// </summary>
  bool singleDelay;

  public override void OnEnter(params object[] args) {
    isUpdate = false;
    Controller.LogicName = "Draw";
    string msg1 = "STOCK: " + string.Join(", ", Controller.stockPile.ToArray()) + " count = " + Controller.stockPile.Count;
    string msg2 = "DISCARD: " + string.Join(", ", Controller.discardPile.ToArray()) + " count = " + Controller.discardPile.Count;
    Debug.Log(msg1);
    Debug.Log(msg2);
    for (int i = 1; i <= 2; i++) {
      string msgi = string.Format("Hand #{0}: {1} count = {2}", i, string.Join(", ", Controller.hands[i].ToArray()), Controller.hands[i].Count);
      string msgii = string.Format("Hand #{0}: {1} count = {2}\n", i, string.Join(", ", Controller.logicContainers[i].HandCards.Select(x => x.CardId).ToArray()), Controller.hands[i].Count);
      Debug.Log(msgi);
      Debug.Log(msgii);
    }
    // No arguments means a new turn: the turn counter rises and a new TurnLogicContainer starts at
    // the leader, offering the discard pile on turn 1 and the stock afterwards.
    if (args.Length == 0) {
      timerStarCount = 20f;
      Controller.DoGlobalEvent(this, "on_set_stock_button", false); Controller.DoGlobalEvent(this, "on_set_discard_button", false);
      Controller.round.turn_number++;
      Debug.LogError("this.Controller.round.turn_number = " + Controller.round.turn_number);
      Controller.turnLogicContainer = new TurnLogicContainer(); Controller.turnLogicContainer.currentIndex = Controller.game.leader; Controller.turnLogicContainer.drawTarget = (Controller.round.turn_number == 1) ? TurnLogicContainer.DrawTargetEnum.DISCARD : TurnLogicContainer.DrawTargetEnum.STOCK;
    } else if (Controller.game.gameType == GameTypes.ONLINE) {
      // Resuming online sets the timer start to the second argument minus 5, floored at 0, so 12
      // gives 7 and 3 gives 0. With arguments in a non-online game the previous timerStarCount is
      // kept.
      timerStarCount = (float)args[1] - 5;
      if (timerStarCount < 0) { timerStarCount = 0f; }
    }
    // Play continues only while more than two cards remain in stock; otherwise dealer and leader
    // swap, the table is cleared and Deal starts a new round.
    if (Controller.stockPile.Count > 2) {
      DrawCard(Controller.turnLogicContainer.currentIndex);
    } else {
      SwitchDealerAndLeaderIndexes();
      ParentAdvanced.DoGlobalEvent(this, "on_clear_discard"); ParentAdvanced.DoGlobalEvent(this, "on_refresh_deck"); ParentAdvanced.DoGlobalEvent(this, "on_refresh_hand"); ParentAdvanced.DoGlobalEvent(this, "on_fast_hide_stock");
      Controller.SetActiveLogic("Deal");
    }
  }

  public override void OnUpdate(params object[] args) {
    // At most one response is handled per frame, and only while the gate is open.
    if (Controller.drawResponseQueue.Count > 0 && isUpdate) {
      isUpdate = false;
      DrawResponseResult(Controller.drawResponseQueue.Dequeue());
    }
    // args[0] is added as elapsed time each frame; once the sum reaches 1 the delayed response
    // becomes consumable.
    if (singleDelay) {
      df += (float)args[0];
      if (df >= 1f) { singleDelay = false; df = 0f; isUpdate = true; }
    }
  }

  public override void Btn(params object[] args) {
    string btnName = (string)args[0];
    switch (btnName) {
      case "btn_stock":
        // Stock is refused while the turn still offers only the discard pile.
        if (Controller.turnLogicContainer.drawTarget == TurnLogicContainer.DrawTargetEnum.DISCARD) { return; }
        Controller.DoGlobalEvent(this, "on_set_discard_button", false); Controller.DoGlobalEvent(this, "on_set_stock_button", false);
        // Only single games answer locally, with the top stock card for seat 2; the request
        // command is queued in every game type.
        if (Controller.game.gameType == GameTypes.SINGLE) {
          Controller.drawResponseQueue.Enqueue(new DrawResponse { cardId = Controller.stockPile.Last(), playerId = 2 });
        }
        PlayerDrawRequestCmd drawStockCmd = new PlayerDrawRequestCmd(Controller, "0");
        Controller.requestCmdCollection.Add(new object[] { drawStockCmd }); Controller.photonRequestQueue.Enqueue(drawStockCmd);
        break;
      case "btn_discard":
        // Discard is refused once the turn has moved to the stock; the local response uses the top
        // discard card.
        if (Controller.turnLogicContainer.drawTarget == TurnLogicContainer.DrawTargetEnum.STOCK) { return; }
        Controller.DoGlobalEvent(this, "on_set_knock_button", string.Empty); Controller.DoGlobalEvent(this, "on_set_discard_button", false); Controller.DoGlobalEvent(this, "on_set_stock_button", false); Controller.DoGlobalEvent(this, "on_set_layout_anim", -1);
        Controller.drawResponseQueue.Enqueue(new DrawResponse { cardId = Controller.discardPile.Last(), playerId = 2 });
        PlayerDrawRequestCmd drawDiscardCmd = new PlayerDrawRequestCmd(Controller, Controller.discardPile.Last());
        Controller.requestCmdCollection.Add(new object[] { drawDiscardCmd }); Controller.photonRequestQueue.Enqueue(drawDiscardCmd);
        break;
      case "btn_knock":
        Controller.DoGlobalEvent(this, "on_set_knock_button", string.Empty);
        // Knock acts only while the discard pile is offered; it queues an empty card id, which
        // DrawResponseResult treats as a pass to the next seat.
        if (Controller.turnLogicContainer.drawTarget == TurnLogicContainer.DrawTargetEnum.DISCARD) {
            Controller.DoGlobalEvent(this, "on_set_discard_button", false); Controller.DoGlobalEvent(this, "on_set_stock_button", false); Controller.DoGlobalEvent(this, "on_set_layout_anim", -1);
            Controller.drawResponseQueue.Enqueue(new DrawResponse { cardId = string.Empty, playerId = 2 });
            PlayerDrawRequestCmd drawKnockCmd = new PlayerDrawRequestCmd(Controller, string.Empty);
            Controller.requestCmdCollection.Add(new object[] { drawKnockCmd }); Controller.photonRequestQueue.Enqueue(drawKnockCmd);
        }
        break;
      default: break;
    }
    Debug.Log("++++ ++++");
  }

  public override void End(params object[] args) {
    string endName = (string)args[0];
    switch (endName) {
      case "end_draw_card":
        Controller.SetActiveLogic("Discard");
        break;
      case "end_timer_is_over":
        // The timer event nests its own argument array in args[1]; on player_step the draw
        // controls are disabled.
        args = (object[])args[1];
        switch ((string)args[0]) {
          case "player_step":
            Controller.DoGlobalEvent(this, "on_set_knock_button", string.Empty); Controller.DoGlobalEvent(this, "on_set_discard_button", false); Controller.DoGlobalEvent(this, "on_set_stock_button", false); Controller.DoGlobalEvent(this, "on_set_layout_anim", -1);
            break;
        }
        break;
      default: break;
    }
  }

  private void DrawCard(int p) {
    // Seats other than 2 in a single game wait one second before their response is handled;
    // otherwise the response is taken on the next frame.
    if(p != 2 && Controller.game.gameType == GameTypes.SINGLE){
      isUpdate = false;
      df = 0f; singleDelay = true;
    } else {
      isUpdate = true;
    }

    // The timer's seat index is zero-based, so seat 1 becomes 0.
    ParentAdvanced.DoGlobalEvent(this, "on_refresh_timer", (p - 1), 20f, timerStarCount, (Controller.game.gameType == GameTypes.ONLINE) ? true : false);
    Controller.spadesController.Draw(p, Controller.logicContainers[p].HandCards, Controller.stockPile, Controller.discardPile, (int)Controller.turnLogicContainer.drawTarget);
  }

  private void DrawResponseResult(DrawResponse result) {
    Debug.Log("DrawResponseResult pId = " + result.playerId + " card = " + result.cardId);
    // Seat 2's controls are disabled whatever the result.
    if (result.playerId == 2) {
      Controller.DoGlobalEvent(this, "on_set_knock_button", string.Empty); Controller.DoGlobalEvent(this, "on_set_discard_button", false); Controller.DoGlobalEvent(this, "on_set_stock_button", false); Controller.DoGlobalEvent(this, "on_set_layout_anim", -1);
    }
    // A null or empty card id means the seat took nothing, so the turn passes.
    if (!string.IsNullOrEmpty(result.cardId)) {
      DrawOperation(result.playerId, result.cardId);
    } else {
      NextPlayer();
    }
  }

  private void NextPlayer() {
    // Seats wrap after 2: seat 2 becomes 3 and then 1.
    Controller.turnLogicContainer.currentIndex += 1;
    int index = (Controller.turnLogicContainer.currentIndex > 2) ? Controller.turnLogicContainer.currentIndex - 2 : Controller.turnLogicContainer.currentIndex;
    Controller.turnLogicContainer.currentIndex = index;
    // When the turn returns to the leader, only the stock is offered. With leader 2, seat 2 passes
    // to 1, seat 1 passes back to 2, and the target becomes STOCK.
    if (Controller.turnLogicContainer.currentIndex == Controller.game.leader) {
      Controller.turnLogicContainer.drawTarget = TurnLogicContainer.DrawTargetEnum.STOCK;
    }
    DrawCard(Controller.turnLogicContainer.currentIndex);
  }

  private void DrawOperation(int playerId, string cardId) {
    Debug.Log(">>cardId " + cardId);
    Controller.turnLogicContainer.drawCard = cardId;
    // Any match in the discard pile counts as a discard draw, and the pile's last element is
    // removed rather than the matched index; otherwise the last stock card is removed.
    if (Controller.discardPile.IndexOf(cardId) > -1) {
      Controller.discardPile.RemoveAt(Controller.discardPile.Count - 1);
      Controller.turnLogicContainer.isStockCard = false;
    } else {
      Controller.stockPile.RemoveAt(Controller.stockPile.Count - 1);
      Controller.turnLogicContainer.isStockCard = true;
    }
    Controller.DoGlobalEvent(this, "on_set_stock_count", Controller.stockPile.Count);
    Controller.DoGlobalEvent(this, "on_set_discard_count", Controller.discardPile.Count);
    Controller.hands[playerId].Add(cardId);
    Controller.logicContainers[playerId].HandCards.Add(new Card(cardId));
    // Deadwood is tracked only for seat 2, by adding the card's Point value.
    if (playerId == 2) {
      Controller.round.playerDeadwood += new Card(cardId).Point;
      Controller.DoGlobalEvent(this, "on_set_player_deadwood", Controller.round.playerDeadwood.ToString()); 
    }
    if (!Controller.turnLogicContainer.isStockCard) {
      ParentAdvanced.DoGlobalEvent(this, "on_draw_discardcard", playerId, cardId);
    } else {
      ParentAdvanced.DoGlobalEvent(this, "on_draw_stockcard", playerId, cardId);
    }
    Debug.Log(string.Format("Hand #{0}: {1} count = {2}\n", 1, string.Join(", ", Controller.logicContainers[1].HandCards.Select(x => x.CardId).ToArray()), Controller.hands[1].Count));
  }

  private void SwitchDealerAndLeaderIndexes() {
    // The dealer alternates between 1 and 2, and the leader ends as the other seat. Old dealer 1
    // gives dealer 2 and leader 1; old dealer 2 gives dealer 1 and leader 2.
    int dealer = Controller.game.dealer;
    Controller.game.dealer = (dealer == 2) ? 1 : dealer + 1;
    int leader = (dealer + 1 > 2) ? 1 : dealer + 1;
    Controller.game.leader = (leader == 2) ? 1 : leader + 1;
  }
}
