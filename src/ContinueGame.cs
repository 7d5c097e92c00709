/*
 * Restores a saved single-player game and resumes it at the logic that was active when it was
 * saved. OnEnter loads the score, round and card state and redraws the hand. The hand's refresh
 * reply sorts the hand, shows the stock and replays up to two top discard cards. Once every
 * discard replay has reported back, Sync picks the next logic from the saved logic name and the
 * current player's hand size. If no hands were saved, a fresh deal and new logic containers are
 * made first.
 */
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.spades;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;
using SimpleJSON;
using UnityEngine;

public class ContinueGame : SpadesUnityLogicAdvanced
{
    /// <summary>
    /// Counts the discard refreshes still outstanding. Discard sets it to 1 or 2, End counts it
    /// down, and reaching zero triggers Sync.
    /// </summary>
    private int countDiscard;

    public ContinueGame()
    {

    }

    public override void OnEnter(params object[] args)
    {
        Debug.Log("saved_logic_name = " + Controller.LogicName);
        countDiscard = 0;
        Game();
        Round();
        Deck();
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            case "end_fast_refresh_hand":
                // Only the container at index 2 is sorted and redrawn, using the round's stored
                // sort order.
                Controller.logicContainers[2].HandCards = Controller.spadesController.Sorting(Controller.logicContainers[2].HandCards, Controller.round.playerSort, null);
                ParentAdvanced.DoGlobalEvent(this, "on_refresh_cards_id", Controller.logicContainers[2].HandCards);
                Stock();
                Discard();
                break;

            case "end_fast_refresh_discard":
                countDiscard -= 1;
                // With two discard cards replayed, the first reply leaves 1 and the second reaches
                // 0 and resumes play.
                if (countDiscard <= 0)
                {
                    Sync(Controller.LogicName);
                }
                break;
        }
    }

    private void Sync(string logicName)
    {
        switch (logicName)
        {
            case "Deal":
                Controller.SetActiveLogic("Draw");
                break;

            case "Draw":
                Controller.turnLogicContainer = Controller.LoadSingleGame_TURN_LOGIC_CONTAINER();

                // A hand of 10 cards re-enters Draw in sync mode; any other count continues to
                // Discard.
                if (Controller.hands[Controller.turnLogicContainer.currentIndex].Count == 10)
                {
                    Controller.SetActiveLogic("Draw", "sync");
                }
                else
                {
                    Controller.SetActiveLogic("Discard");
                }
                break;

            case "Discard":
                Controller.turnLogicContainer = Controller.LoadSingleGame_TURN_LOGIC_CONTAINER();
                Debug.Log(Controller.turnLogicContainer.currentIndex);

                // A stored knocker of 1 or 2 goes to Knocking before hand size is checked; any
                // other knocker id falls through.
                if (Controller.round.knocker_id == 1 || Controller.round.knocker_id == 2)
                {
                    Controller.SetActiveLogic("Knocking");
                    return;
                }

                // Here the test is reversed: 10 cards after a discard starts the next Draw, and
                // any other count re-enters Discard in sync mode.
                if (Controller.hands[Controller.turnLogicContainer.currentIndex].Count == 10)
                {
                    Controller.SetActiveLogic("Draw");
                }
                else
                {
                    Controller.SetActiveLogic("Discard", "sync");
                }
                break;

            case "Knocking":
                // The saved game already holds this round's scores, so the saved knock is shown
                // again rather than scored a second time.
                Controller.knockResponseQueue.Enqueue(Controller.LoadLastknockResponse());
                Controller.SetActiveLogic("Knocking", "sync");
                break;
        }
    }

    #region GAME_INFORMATION

    private void Game()
    {
        Controller.game = Controller.LoadSingleGame_GAME();
        Controller.game.isStarted = true;
        ParentAdvanced.DoGlobalEvent(this, "on_refresh_score_info", Controller.game.player1_score, Controller.game.player2_score);
    }

    private void Round()
    {
        Controller.round = Controller.LoadSingleGame_ROUND();
        // A stored deadwood of -1 is shown as "??", the same text CleanTable sets on a cleared
        // table.
        Controller.DoGlobalEvent(this, "on_set_player_deadwood", Controller.round.playerDeadwood == -1 ? "??" : Controller.round.playerDeadwood.ToString());
    }



    #endregion
    #region DECK_INFORMATION

    private void Deck()
    {
        Controller.hands = Controller.LoadSingleGame_HANDS();
        Controller.stockPile = Controller.LoadSingleGame_STOCK_PILE();
        Controller.discardPile = Controller.LoadSingleGame_DISACRD_PILE();
        Controller.logicContainers = Controller.LoadSingleGame_LOGIC_CONTAINERS();

        // If no hands were saved, a fresh deal replaces the loaded stock and discard piles and new
        // containers are built.
        if (Controller.hands == null)
        {
            DealCards();
            LogicContainers();
        }

        Controller.DoGlobalEvent(this, "_on_show_hand");
        Controller.DoGlobalEvent(this, "on_fast_refresh_hand", Controller.logicContainers[2].HandCards);
    }

    private void Stock()
    {
        Controller.DoGlobalEvent(this, "on_fast_show_stock");
        Controller.DoGlobalEvent(this, "on_set_stock_count", Controller.stockPile.Count);
    }       
    private void Discard()
    {
        int discardCountCards = Controller.discardPile.Count;

        Controller.DoGlobalEvent(this, "on_set_discard_count", discardCountCards);

        // With an empty discard pile no refresh reply will arrive, so Sync is called directly.
        if (discardCountCards == 0)
        {
            Sync(Controller.LogicName);
            return;
        }

        if (discardCountCards == 1)
        {
            countDiscard = 1;
            // Only the top one or two discard cards are replayed, each through on_draw_stockcard
            // with 3, and countDiscard is set first to the number of replies expected.
            ParentAdvanced.DoGlobalEvent(this, "on_draw_stockcard", 3, Controller.discardPile.Last());
            return;
        }

        if (discardCountCards >= 2)
        {
            countDiscard = 2;
            ParentAdvanced.DoGlobalEvent(this, "on_draw_stockcard", 3, Controller.discardPile[discardCountCards - 2]);
            ParentAdvanced.DoGlobalEvent(this, "on_draw_stockcard", 3, Controller.discardPile[discardCountCards - 1]);
            return;
        }
    }

    #region RE_DEAL

    private void DealCards()
    {
        // Ordering by fresh GUIDs shuffles the deck. Each player takes the first 10 remaining
        // cards, the next card starts the discard pile and the rest is the stock.
        var deck = DeckFactory
            .CreateStringDeck()
            .OrderBy(x => System.Guid.NewGuid())
            .ToList();

        var hands = new Dictionary<int, List<string>>();

        for (var i = 1; i <= 2; i++)
        {
            hands[i] = deck.Take(10).ToList();
            foreach (var card in hands[i])
            {
                deck.Remove(card);
            }
        }

        var firstFromStock = deck.First();
        deck.Remove(firstFromStock);

        Controller.stockPile = deck;
        Controller.hands = hands;
        Controller.discardPile = new List<string> { firstFromStock };
    }

    private void LogicContainers()
    {
        for (int i = 1; i <= 2; i++)
        {
            // Each container is keyed by player id 1 or 2, matching the keys of the hands
            // dictionary.
            List<Card> hand = Controller.hands[i].Select(x => new Card(x)).ToList();
            LogicContainer container = new LogicContainer(hand);
            container.PlayerId = i;
            Controller.logicContainers[i] = container;
        }
    }
    #endregion
    #endregion
}
