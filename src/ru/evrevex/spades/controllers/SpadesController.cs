/*
 * Handles draw, discard, deal, knock and hand sorting for each seat in a Gin Rummy-style turn. For
 * AI seats it asks SpadesActions for a response and puts it on one of the main controller's
 * queues; it does not apply the response itself. For the local player it fires global UI events
 * that set buttons, layout animation and which hand cards are active. Sorting and
 * SetActiveKnockGinButton both take melds from EnumerateSequenceAllMelds. They write the deadwood
 * total and a suggested discard back into the main controller's round and turn state.
 */
using System.Linq;
using System.Collections.Generic;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades.controllers {
    public class SpadesController {
        private SpadesActions spadesActions;
        private GinRummyActions ginRummyActions;
	    private MainGameController mainController;
        
	    public SpadesController( MainGameController c ) {
            spadesActions = new SpadesActions();
            ginRummyActions = new GinRummyActions();
            mainController = c;
        }

        public void Draw(int playerId, List<Card> hand, List<string> stock, List<string> discard, int drawTarget) {
            // Seat 2 uses seat 0's player type, so playerId 2 reads players[0].PlayerType. The
            // unchanged playerId is still what goes to spadesActions.
            int spadesPlayerId = playerId == 2 ? 0 : playerId;

            switch( mainController.players[spadesPlayerId].PlayerType ) {
                case PlayerTypes.AI:
                    DrawResponse response = spadesActions.Draw( playerId, hand, stock, discard, drawTarget, ginRummyActions );
                    mainController.drawResponseQueue.Enqueue( response );
    		        break;
    	        case PlayerTypes.SELF:
                    // drawTarget 0 enables only the discard pile, with a "pass" knock button. 1
                    // enables only the stock, and 2 enables both. Any other value only sets layout
                    // animation -1.
                    if( drawTarget == 0 ) {
                        mainController.DoGlobalEvent(this, "on_set_layout_anim", 0);
                        mainController.DoGlobalEvent(this, "on_set_knock_button", "pass");
                        mainController.DoGlobalEvent(this, "on_set_discard_button", true);
                        mainController.DoGlobalEvent(this, "on_set_stock_button", false);
                        return;
                    }

                    if( drawTarget == 1 ) {
                        mainController.DoGlobalEvent(this, "on_set_layout_anim", 1);
                        mainController.DoGlobalEvent(this, "on_set_knock_button", string.Empty);
                        mainController.DoGlobalEvent(this, "on_set_discard_button", false);
                        mainController.DoGlobalEvent(this, "on_set_stock_button", true);
                        return;
                    }

                    if( drawTarget == 2 ) {
                        mainController.DoGlobalEvent(this, "on_set_layout_anim", 2);
                        mainController.DoGlobalEvent(this, "on_set_knock_button", string.Empty);
                        mainController.DoGlobalEvent(this, "on_set_discard_button", true);
                        mainController.DoGlobalEvent(this, "on_set_stock_button", true);
                        return;
                    }
                    
                    mainController.DoGlobalEvent(this, "on_set_layout_anim", -1);                    
    		        break;
            }
        }

        public void Discard( int playerId, List<Card> hand, string cardId, bool isStockCard, Round round) {
            int spadesPlayerId = playerId == 2 ? 0 : playerId;

            switch( mainController.players[spadesPlayerId].PlayerType ) {
                case PlayerTypes.AI:
                    DiscardResponse response = spadesActions.Discard( playerId, hand, cardId, isStockCard, ginRummyActions, round );
                    mainController.discardResponseQueue.Enqueue( response );
    		        break;
    	        case PlayerTypes.SELF:
                    UnityEngine.Debug.Log(hand.Count);
                    // When isStockCard is false, the card with cardId is left out of the active
                    // cards. For example, hand A, B, C with cardId B activates only A and C.
                    if( !isStockCard ) {
                        mainController.DoGlobalEvent(this, "on_set_active_cards_in_hand", true, hand.Where(x => x.CardId != cardId).Select( x => x.CardId ).ToList());

                    } else { // 내가 가져간 카드를 버린다면.
                        mainController.DoGlobalEvent(this, "on_set_active_cards_in_hand", true, hand.Select( x => x.CardId ).ToList());
                    }

                    // Melds are built with the round's playerSort mode. The knock button is only
                    // updated when at least one meld exists; otherwise its earlier state stays.
                    SequenceMelds bestMeld = ginRummyActions.EnumerateSequenceAllMelds(hand, mainController.round.playerSort);

                    if (bestMeld.melds.Count > 0) {
                        SetActiveKnockGinButton(bestMeld, isStockCard, cardId);
                    }

                    break;
            }
        }

        public void Deal() {
            // Deal and knock requests go out only in a single game.
            if (mainController.game.gameType == GameTypes.SINGLE) {
                DealResponse response = spadesActions.Deal();
                mainController.dealResponseQueue.Enqueue( response );
            }
        }

        public void Knock( Dictionary<int, LogicContainer> logics, Round round, Game game) {
            // Like Deal, this only enqueues in a single game; other game types produce no knock
            // response.
            if (mainController.game.gameType == GameTypes.SINGLE) {
                KnockResponse response = spadesActions.Knock( logics, round, game, ginRummyActions );
                mainController.knockResponseQueue.Enqueue( response );
            }
        }

        /// <param name="hand">플레이어가 쥔 카드</param>
        /// <param name="sortingMode">정렬 방법</param>
        public List<Card> Sorting( List<Card> hand, int sortingMode=0, object[] discardInfo = null ) {
            // With melds, the result lists every meld's cards in meld order and then the deadwood
            // sorted by sortingMode. For example, melds [3,4,5] and deadwood K, 2 give 3, 4, 5
            // followed by the sorted K and 2.
            SequenceMelds sequenceMelds = ginRummyActions.EnumerateSequenceAllMelds( hand, sortingMode );

            if (sequenceMelds.melds.Count > 0) {
                mainController.DoGlobalEvent(this, "on_refresh_melds", sequenceMelds.melds);

                List<Card> deadwoodCards = sequenceMelds.deadwoodCards;
                int deadwoodCount = sequenceMelds.deadwoodCount;

                // The deadwood total is stored on the round and also sent to the UI as a string.
                mainController.round.playerDeadwood = deadwoodCount;
                mainController.DoGlobalEvent(this, "on_set_player_deadwood", deadwoodCount.ToString());

                List<Card> combinedList = new List<Card>();
                foreach (var meld in sequenceMelds.melds) {
                    combinedList.AddRange(meld);
                }
                combinedList.AddRange(ginRummyActions.Sorting(deadwoodCards, sortingMode));

                return combinedList;
            }

            mainController.DoGlobalEvent(this, "on_refresh_melds", sequenceMelds.melds);
            // With no melds, the whole hand counts as deadwood. DeadwoodCount is evaluated once
            // for the round and again for the UI event.
            mainController.round.playerDeadwood = ginRummyActions.DeadwoodCount(hand);
            mainController.DoGlobalEvent(this, "on_set_player_deadwood", ginRummyActions.DeadwoodCount(hand).ToString());

            return ginRummyActions.Sorting(hand, sortingMode);
        }

        /// <summary>
        /// Picks a suggested discard into turnLogicContainer.discardCard and sets the knock button
        /// from the deadwood left after that discard.
        /// </summary>
        private void SetActiveKnockGinButton( SequenceMelds bestMeld, bool isStockCard, string cardId ) {
            List<Card> deadwoodCards = bestMeld.deadwoodCards;
            int deadwoodCount = bestMeld.deadwoodCount;

            // 버려진 카드는 deadwoods에서 판단에서 제외된다.
            Card discardCard = new Card(cardId);
            // deadwoodCount was read before this removal, so it still includes the removed card.
            // Only deadwoodCards, the list held by bestMeld, loses the card.
            if (!isStockCard && deadwoodCards.IndexOf( discardCard ) > -1) {
                deadwoodCards.Remove( discardCard ); 
            }
            
            // determine the topmost card
            Card defaultCard = null;
            int maxValueDeadwoodCard = 0;

            if (deadwoodCards.Count > 0) {
                // The highest-Rank deadwood card becomes the suggested discard, and its Point is
                // what gets subtracted below.
                defaultCard = deadwoodCards.OrderByDescending(x => x.Rank).First();
                maxValueDeadwoodCard = defaultCard.Point;

                mainController.turnLogicContainer.discardCard = defaultCard.CardId;
            } else {
                // With no deadwood left, the first card of the longest meld is suggested, and
                // maxValueDeadwoodCard stays 0.
                List<Card> bestOne = bestMeld.melds.OrderByDescending(x => x.Count).First();
                Card largeOne = bestOne.First();

                // If the discarded card is on top of the list, replace it with the last card of the meld.
                if (!isStockCard && largeOne.CardId == cardId) {
                    largeOne = bestOne.Last();
                }

                mainController.turnLogicContainer.discardCard = largeOne.CardId;
            }

            UnityEngine.Debug.LogError("deadwoodCount: " + deadwoodCount + " maxValueDeadwoodCard: " + maxValueDeadwoodCard);

            // This is the deadwood left after the suggested discard. For example, deadwoodCount 15
            // with a highest card of 8 points gives 7, which shows "knock" with 7. A result of 0
            // shows "gin", and 12 clears the button.
            int value = deadwoodCount - maxValueDeadwoodCard;
            if (value <= 10) {
                if (value == 0) {
                    mainController.DoGlobalEvent(this, "on_set_knock_button", "gin");
                } else {
                    mainController.DoGlobalEvent(this, "on_set_knock_button", "knock", value);
                }
            } else {
                mainController.DoGlobalEvent(this, "on_set_knock_button", string.Empty);
            }
        }
    }
}
