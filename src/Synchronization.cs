/*
 * Restores an online game after a reconnect. OnEnter remembers which logic to resume, clears the
 * discard display and queues a reconnect-and-rejoin request; Photon then handles the replies. A
 * game-over message stores its reason. A sync response either resends requests the server has not
 * processed and resumes the remembered logic, or rebuilds score, round, hands, stock, discard,
 * turn and knock from the server snapshot and enters the logic matching the server state. The
 * private helpers each write one part of that snapshot onto the shared Controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.spades;
using ru.evrevex.spades.controllers;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Synchronization : SpadesUnityLogicAdvanced
{
    public override void OnEnter(params object[] args)
    {
        // Both fields are cleared on each entry so that a reason or target from an earlier
        // reconnect does not carry into this one.
        logicName = string.Empty;
        reason = string.Empty;
        if (args.Length > 0)
        {
            // name of logic after sync
            logicName = (string)args[0];
        }
        Debug.Log(logicName);
        ParentAdvanced.DoGlobalEvent(this, "on_clear_discard");
        ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "RECONNECTING...");
        Controller.photonRequestQueue.Enqueue(new ReconnectAndRejoinRequestCmd(Controller));
    }

    /// <summary>
    /// Logic to return to when the server is behind the client; it is passed to SetActiveLogic with
    /// a 15-second timer.
    /// </summary>
    private string logicName;
    public override void Photon(params object[] args)
    {
        Debug.Log(" >> " + (string)args[0]);
        switch ((string)args[0])
        {
            case "photon_connected":
                // Event payloads arrive as a nested object[] in args[1], and its first item
                // reports whether the connection succeeded. A false value queues another reconnect
                // attempt, so retries repeat until one succeeds.
                args = args[1] as object[];
                {
                    if ((bool)args[0] == false)
                    {
                        Controller.photonRequestQueue.Enqueue(new ReconnectAndRejoinRequestCmd(Controller));
                    }
                }
                break;
            case "photon_error_response":
                {
                    // The room is left before switching to LeaveGame.
                    Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
                    Controller.SetActiveLogic("LeaveGame", "key");
                    break;
                }
            case "photon_game_over":
                {
                    args = args[1] as object[];
                    // Stored for the GAMESCORE branch of a later sync response, which routes a
                    // surrender straight to GameOver. It only takes effect if this message arrives
                    // before that sync response.
                    reason = (string)args[0];
                    break;
                }
            case "photon_sync_response":
                {
                    args = args[1] as object[];
                    var response = (Hashtable)args[0];
                    // Pending draw, discard and knock responses are dropped because the snapshot
                    // below replaces the state they would change; Knock may refill the knock
                    // queue.
                    Controller.drawResponseQueue.Clear();
                    Controller.discardResponseQueue.Clear();
                    Controller.knockResponseQueue.Clear();
                    // The snapshot is a Hashtable keyed by bytes 0 to 16, and each cast throws if
                    // the server sends a different type for its key.
                    var handCards = (string[])response[(byte)0];
                    var cardsCounts = (int[])response[(byte)1];
                    byte currentState = (byte)response[(byte)2];
                    int deckCount = (int)response[(byte)3];
                    var discardCards = (string[])response[(byte)4];
                    // Seat numbers from the server are translated into this client's numbering
                    // with the local Photon id, and the dealer becomes whichever of seats 1 and 2
                    // is not leading.
                    Controller.game.leader = MainSettings.IndexTranslator((int)response[(byte)5], PhotonNetwork.player.ID);
                    Controller.game.dealer = Controller.game.leader == 1 ? 2 : 1;
                    int currentIndex = MainSettings.IndexTranslator((int)response[(byte)6], PhotonNetwork.player.ID);
                    // The server's round index is shifted up by one before it reaches Round.
                    int currentRoundIndex = (int)response[(byte)7] + 1;
                    int drawTarget = (int)response[(byte)8];
                    string drawCard = (string)response[(byte)9];
                    bool isStockCard = (bool)response[(byte)10];
                    Hashtable knock = (Hashtable)response[(byte)11];
                    int currentGameIndex = (int)response[(byte)12];
                    int timer = (int)response[(byte)13];
                    int lastProcessedID = (int)response[(byte)14];
                    int knockerId = (int)response[(byte)15];
                    int[] score = (int[])response[(byte)16];
                    Debug.Log("SYNC STATE: " + currentState);
                    Debug.LogError("Server Last ID: " + lastProcessedID + " Client Last ID: " + Controller.requestCmdCollection.lastCmdId);
                    // The server counts as behind when its last processed id trails the client's
                    // by more than one, unless the game is already scored. Example: client 7,
                    // server 4 gives 4 < 6, so each stored command above 4 is queued again and the
                    // remembered logic resumes. Server 6 with client 7 falls through to a full
                    // rebuild.
                    if (lastProcessedID < Controller.requestCmdCollection.lastCmdId - 1 && currentState != (byte)State.GAMESCORE)
                    {
                        //resend requests after photon_sync_response
                        foreach (ResendRequestCmd cmd in Controller.requestCmdCollection.commands)
                        {
                            if (cmd.CmdId > lastProcessedID)
                            {
                                Controller.photonRequestQueue.Enqueue(cmd.Request);
                            }
                        }
                        Debug.Log("LOGIC NAME = " + logicName);
                        Controller.SetActiveLogic(logicName, "sync", 15f);
                        return;
                    }
                    else
                    {
                        Debug.Log("Sync >> ");
                        // The counter is reset and then given the id after the server's last
                        // processed one, so new commands continue from the server's numbering.
                        Controller.requestCmdCollection.lastCmdId = 0;
                        Controller.requestCmdCollection.SetLastId(lastProcessedID + 1);
                        //score
                        Game(score);
                        //0 - Draw, 1 - Discard
                        switch (currentState)
                        {
                            case (byte)State.DRAW:
                            case (byte)State.DISCARD:
                                //round
                                Round(currentRoundIndex, knockerId);
                                //hands
                                Hands(handCards, cardsCounts);
                                //stock
                                Stock(deckCount);
                                //discard
                                Discard(discardCards);
                                //turn
                                Turn(currentIndex, drawCard, drawTarget, isStockCard);
                                switch (currentState)
                                {
                                    case (byte)State.DRAW:
                                        Controller.SetActiveLogic("Draw", "sync", (float)timer);
                                        break;
                                    case (byte)State.DISCARD:
                                        // The remaining time shown is the server's timer if that
                                        // is over 5 seconds, and 0 otherwise: 12 shows 12, 4 shows
                                        // 0. The seat argument is currentIndex - 1.
                                        ParentAdvanced.DoGlobalEvent(this, "on_refresh_timer", currentIndex - 1, 20f, timer - 5f > 0 ? timer : 0f,
                                            Controller.game.gameType == GameTypes.ONLINE ? true : false);
                                        Controller.SetActiveLogic("Discard", "sync", (float)timer);
                                        break;
                                }
                                break;
                            //knocking
                            case (byte)State.KNOCK:
                                // A local round number above the server's game index means this
                                // knock belongs to a round the client has already passed, so the
                                // hand is shown and dealing restarts.
                                if (Controller.game.roundNumber > currentGameIndex)
                                {
                                    Controller.DoGlobalEvent(this, "_on_show_hand");
                                    Controller.SetActiveLogic("Deal", "sync");
                                }
                                else
                                {
                                    Controller.DoGlobalEvent(this, "on_refresh_deck");
                                    Controller.DoGlobalEvent(this, "on_refresh_hand");
                                    ParentAdvanced.DoGlobalEvent(this, "on_fast_hide_stock");
                                    // The server's last knock is enqueued only when no knock
                                    // response is already held, so an existing one is not
                                    // duplicated.
                                    if (Controller.lastKnockResponse == null)
                                    {
                                        Knock(knock);
                                    }
                                    Controller.SetActiveLogic("Knocking");
                                }
                                break;
                            //round over
                            case (byte)State.GAMESCORE:
                                Debug.Log(">>> Reason: " + reason);
                                // A stored surrender reason ends the game at once, without
                                // replaying the knock.
                                if (reason == "surrender")
                                {
                                    Controller.SetActiveLogic("GameOver", reason);
                                    return;
                                }
                                Debug.Log(">>> Achievements Count: " + Controller.achievements.Count);
                                // Pending achievements lead back to the knock screen; with none,
                                // the flow returns to FillRoom.
                                if (Controller.achievements.Count > 0)
                                {
                                    Controller.DoGlobalEvent(this, "on_refresh_deck");
                                    Controller.DoGlobalEvent(this, "on_refresh_hand");
                                    ParentAdvanced.DoGlobalEvent(this, "on_fast_hide_stock");
                                    if (Controller.lastKnockResponse == null)
                                    {
                                        Knock(knock);
                                    }
                                    Controller.SetActiveLogic("Knocking");
                                }
                                else
                                {
                                    Debug.Log(">>> Ready: " + PhotonNetwork.player.customProperties["ready"]);
                                    Controller.SetActiveLogic("FillRoom", "sync");
                                }
                                break;
                        }
                    }
                    break;
                }
        }
    }

    //behind loader
    public override void OnExit(params object[] args)
    {
        // Hides the loader that OnEnter showed.
        ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
    }

    /// <summary>
    /// Server scores arrive in one fixed order and are mapped onto player1 and player2 by Photon
    /// id. Example: totalScore {30, 55} with id 1 gives player1 55 and player2 30; with id 2 it
    /// gives 30 and 55. Any other id leaves the scores unchanged, though the refresh still fires.
    /// </summary>
    private void Game(int[] totalScore)
    {
        //score
        if (PhotonNetwork.player.ID == 1)
        {
            Controller.game.player1_score = totalScore[1];
            Controller.game.player2_score = totalScore[0];
        }
        else if (PhotonNetwork.player.ID == 2)
        {
            Controller.game.player1_score = totalScore[0];
            Controller.game.player2_score = totalScore[1];
        }
        ParentAdvanced.DoGlobalEvent(this, "on_refresh_score_info", Controller.game.player1_score, Controller.game.player2_score);
    }

    private void Round(int turnNumber, int knockingPlayerId)
    {
        //round and knock
        if (Controller.round == null)
        {
            Controller.round = new Round
            {
                turn_number = 0,
                knocker_id = 0,
                playerDeadwood = -1,
                playerSort = 0,
            };
        }
        Controller.round.turn_number = turnNumber;
        Controller.round.knocker_id = knockingPlayerId;
    }

    private void Hands(string[] handCards, int[] cardsCount)
    {
        // Each hand is first cut from a fresh deck to the server's count, and only hand 2 is then
        // overwritten with real card ids. Example: counts 10 then 11 give hand 1 the first 10 deck
        // cards and hand 2 the next 11, and those 11 are replaced by handCards[0..10].
        var deck = DeckFactory.CreateOnlineStringDeck();

        var hands = new Dictionary<int, List<string>>();

        for (int i = 0; i < 2; i++)
        {
            // cardsCount is in the server's order, and the translator picks the entry that belongs
            // to client seat i + 1.
            int index = MainSettings.AltIndexTranslator(i, PhotonNetwork.player.ID);
            int count = cardsCount[index];
            Debug.Log("index = " + index + " count = " + count);
            hands[i + 1] = deck.Take(count).ToList();
            foreach (string card in hands[i + 1])
            {
                // Taken cards are removed so the second hand does not take the same ones.
                deck.Remove(card);
            }
        }
        for (int i = 0; i < hands[2].Count; i++)
        {
            // handCards must hold at least as many ids as hand 2, or the indexing throws.
            hands[2][i] = handCards[i];
        }

        Controller.hands = hands;
        // A new LogicContainer per seat replaces any left from before the disconnect.
        Controller.logicContainers = new Dictionary<int, LogicContainer>();
        for (int i = 1; i <= 2; i++)
        {
            var cards = Controller.hands[i].Select(x => new Card(x)).ToList();
            var container = new LogicContainer(cards) { PlayerId = i };
            Controller.logicContainers[i] = container;
            Debug.LogError(Controller.logicContainers[i].HandCards.Count);
        }
        Controller.DoGlobalEvent(this, "_on_show_hand");
        Controller.DoGlobalEvent(this, "on_fast_refresh_hand", Controller.logicContainers[2].HandCards);
    }

    private void Stock(int deckCount)
    {
        // Only the stock's size is known, so it is filled with deckCount identical "0T" ids, which
        // Card parses as rank 0, suit T; the count is what gets displayed.
        Controller.stockPile = new List<string>();
        for (int i = 0; i < deckCount; i++)
        {
            Controller.stockPile.Add("0T");
        }
        ParentAdvanced.DoGlobalEvent(this, "on_fast_show_stock");
        Controller.DoGlobalEvent(this, "on_set_stock_count", Controller.stockPile.Count);
    }

    private void Discard(string[] discardCards)
    {
        Controller.discardPile = new List<string>();
        Controller.discardPile.AddRange(discardCards);
        int count = discardCards.Length;
        Controller.DoGlobalEvent(this, "on_set_discard_count", count);
        // At most the top two cards are drawn onto the discard area, older first so the top card
        // ends up last. Five cards draw index 3 then 4, one card draws just that card, and an
        // empty pile draws nothing.
        if (count == 1)
        {
            ParentAdvanced.DoGlobalEvent(this, "on_draw_stockcard", 3, Controller.discardPile.Last());
        }
        else if (count >= 2)
        {
            ParentAdvanced.DoGlobalEvent(this, "on_draw_stockcard", 3, Controller.discardPile[count - 2]);
            ParentAdvanced.DoGlobalEvent(this, "on_draw_stockcard", 3, Controller.discardPile[count - 1]);
        }
    }

    private void Turn(int currentIndex, string drawCard, int drawTarget, bool isStockCard)
    {
        Controller.turnLogicContainer = new TurnLogicContainer();
        Controller.turnLogicContainer.currentIndex = currentIndex;
        Controller.turnLogicContainer.drawCard = drawCard;
        // drawTarget should match a DrawTargetEnum value; the cast itself does not check.
        Controller.turnLogicContainer.drawTarget = (TurnLogicContainer.DrawTargetEnum)drawTarget;
        Controller.turnLogicContainer.isStockCard = isStockCard;
    }

    /// <summary>
    /// Knock fields come in player pairs at keys 2–5 and 7–12. For id 2 they are taken in order;
    /// for id 1 each pair is swapped, the same mapping Game applies to the score. Knock type and
    /// layoff cards are unpaired, and any other id enqueues nothing.
    /// </summary>
    private void Knock(Hashtable lastKnock)
    {
        if (PhotonNetwork.player.ID == 2)
        {
            Controller.knockResponseQueue.Enqueue(new KnockResponse
            {
                knocker_id = MainSettings.IndexTranslator((int)lastKnock[(byte)0], PhotonNetwork.player.ID),
                knock_type = (string)lastKnock[(byte)1],
                player1_melds = MainSettings.ConvertMelds((string[])lastKnock[(byte)2]),
                player2_melds = MainSettings.ConvertMelds((string[])lastKnock[(byte)3]),
                player1_deadwood_cards = ((string[])lastKnock[(byte)4]).ToList(),
                player2_deadwood_cards = ((string[])lastKnock[(byte)5]).ToList(),
                layoff_cards = ((string[])lastKnock[(byte)6]).ToList(),
                player1_deadwood_count = (int)lastKnock[(byte)7],
                player2_deadwood_count = (int)lastKnock[(byte)8],
                player1_round_points = (int)lastKnock[(byte)9],
                player2_round_points = (int)lastKnock[(byte)10],
                player1_game_score = (int)lastKnock[(byte)11],
                player2_game_score = (int)lastKnock[(byte)12]
            });
        }
        else if (PhotonNetwork.player.ID == 1)
        {
            Controller.knockResponseQueue.Enqueue(new KnockResponse
            {
                knocker_id = MainSettings.IndexTranslator((int)lastKnock[(byte)0], PhotonNetwork.player.ID),
                knock_type = (string)lastKnock[(byte)1],
                player1_melds = MainSettings.ConvertMelds((string[])lastKnock[(byte)3]),
                player2_melds = MainSettings.ConvertMelds((string[])lastKnock[(byte)2]),
                player1_deadwood_cards = ((string[])lastKnock[(byte)5]).ToList(),
                player2_deadwood_cards = ((string[])lastKnock[(byte)4]).ToList(),
                layoff_cards = ((string[])lastKnock[(byte)6]).ToList(),
                player1_deadwood_count = (int)lastKnock[(byte)8],
                player2_deadwood_count = (int)lastKnock[(byte)7],
                player1_round_points = (int)lastKnock[(byte)10],
                player2_round_points = (int)lastKnock[(byte)9],
                player1_game_score = (int)lastKnock[(byte)12],
                player2_game_score = (int)lastKnock[(byte)11]
            });
        }
    }

    /// <summary>
    /// Set by photon_game_over and read in the GAMESCORE branch; OnEnter clears it.
    /// </summary>
    private string reason;

}
