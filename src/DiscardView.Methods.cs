/*
 * Keeps the discard pile as a list of card views whose last entry is treated as the top card.
 * AddCard and DiscardCard move a card into the container with 0.2 s animations, FastAddCard places
 * it at once, and DrawCard takes the top card to the opponent's hand or passes it to the player
 * through OnResult. Transition-end handlers send the completion events, and SetDiscardCount shows
 * card backs and shifts the container by pile size.
 */
using UnityEngine;
using ru.evrevex.logic;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class DiscardView : GameComponentBase, IGameComponent
{
     void Start()
     {
         // The pile starts empty whatever list the inspector assigned.
         cards = new List<CardView>();
     }

    public void AddCard(params object[] args)
    {
        args = args[0] as object[];

        Debug.Log("DiscardView - AddCard: " + ((CardView)args[0]).model.CardId);

        CardView card = (CardView)args[0];


        cards.Add(card);

        card.gameObject.tag = "Discard";

        // Keeping the world position lets the card animate from where it was to the container
        // origin.
        card.transform.SetParent(container, true);

        card.InitTransition(new Vector3(0, 0, 0), 0.2f);
        card.InitResize(new Vector2(0.85f, 0.85f), 0.2f);
        card.transform.eulerAngles = container.eulerAngles;

        card.Flip(card.model.CardId, "KittyCardFlip");
    }


    public void FastAddCard(params object[] args)
    {
        args = args[0] as object[];

        Debug.Log("DiscardView - FastAddCard: " + ((CardView)args[0]).model.CardId);

        CardView card = (CardView)args[0];


        cards.Add(card);

        card.gameObject.tag = "Discard";

        card.transform.SetParent(container, true);

        // Reaches the same end state as AddCard without animation and shows the face sprite
        // directly.
        card.transform.localPosition = new Vector3(0, 0, 0);
        card.transform.localScale = new Vector2(0.85f, 0.85f);
        card.transform.eulerAngles = container.eulerAngles;

        card.SetSprite(card.model.CardId);

        OnResult(this, new LogicEventArgs("end_fast_refresh_discard"));
    }

    public void DrawCard(params object[] args)
    {
        args = args[0] as object[];

        Debug.Log("DiscardView - DrawCard: playerId = " + (int)args[0] + " cardId = " + (string)args[1]);

        // Last() throws on an empty pile, so DrawCard needs at least one card here.
        CardView topCard = cards.Last();
        cards.Remove(topCard);

        // Player 1 sends the card to the opponent's hand, and player 2 passes it to the logic with
        // the source "discard"; any other id only removes it from the pile.
        if ((int)args[0] == 1)
        {
            AddCardToOpponentHand(topCard);
        }
        else if ((int)args[0] == 2)
        {
            OnResult(this, new LogicEventArgs("on_add_discardcard_to_player", topCard, "discard"));
        }

    }

    public void Clear(params object[] args)
    {
        foreach (CardView card in cards)
        {
            Destroy(card.gameObject, 0.1f);
        }

        cards.Clear();

        for (int i = 0; i < cardBackObjects.Length; i++)
        {
            cardBackObjects[i].SetActive(false);
        }
    }

    public void OnClick()
    {
        Debug.Log("DiscardView - OnClick");
        OnResult(this, new LogicEventArgs("btn_discard"));
    }

    public void SetDiscardButton(params object[] args)
    {
        args = args[0] as object[];
        discardButton.interactable = (bool)args[0];
    }

    public void DiscardCard(params object[] args)
    {
        args = args[0] as object[];

        // The action value is only logged.
        Debug.Log("DiscardView - DiscardCard: playerId = " + (int)args[0] + " cardId = " + ((CardView)args[1]).model.CardId + " action = " + (string)args[2]);

        int playerIndex = (int)args[0];
        CardView card = (CardView)args[1];
        string action = (string)args[2];

        cards.Add(card);

        // After the add, only the two newest cards stay; older ones are destroyed at once, leaving
        // the top card and the one under it.
        Clean();

        card.gameObject.tag = "Discard";

        card.transform.SetParent(container, true);

        // The handler unsubscribes itself, so each discard reports "end_discard_card" once.
        card.OnTransitionEnd += DiscardCard_OnTransitionEnd;
        card.InitTransition(new Vector3(0, 0, 0), 0.2f);
        card.InitResize(new Vector2(0.85f, 0.85f), 0.2f);
        card.transform.eulerAngles = container.eulerAngles;
        card.SetColor(new Color(1, 1, 1, 1));

        // Only playerIndex 1 plays the flip; other cards keep their current face.
        if (playerIndex == 1)
        {
            card.Flip(card.model.CardId, "KittyCardFlip");
        }
    }

    void DiscardCard_OnTransitionEnd(params object[] args)
    {
        CardView card = (CardView)args[0];
        card.OnTransitionEnd -= DiscardCard_OnTransitionEnd;

        OnResult(this, new LogicEventArgs("end_discard_card"));
    }

    private void AddCardToOpponentHand(CardView cv)
    {
        // The card is already out of the list; TopCard_OnTransitionEnd destroys it and reports
        // "end_draw_card" when the move ends.
        cv.OnTransitionEnd += TopCard_OnTransitionEnd;
        cv.HideAlpha(0.2f);

        Vector3 rot = opponentHandPosition.eulerAngles;
        cv.InitRotate(rot, 0.2f);
        cv.InitTransition(opponentHandPosition.localPosition, 0.2f);
    }

    void TopCard_OnTransitionEnd(params object[] args)
    {
        CardView topCard = (CardView)args[0];
        Destroy(topCard.gameObject, 0.1f);
        OnResult(this, new LogicEventArgs("end_draw_card"));
    }

    void Clean()
    {
        while (cards.Count > 2)
        {
            Destroy(cards[0].gameObject);
            cards.RemoveAt(0);
        }
    }

    public void SetDiscardCount(params object[] args)
    {
        args = args[0] as object[];

        int discardCount = (int)args[0];
        int index = 0;

        // Levels are: above 22 is 3, 13 to 22 is 2, 3 to 12 is 1, and 2 or less is 0. For a count
        // of 15 the level is 2, the first two card backs show, and the container moves to (-1,
        // -2).
        if (discardCount > 22)
        {
            index = 3;
        }
        else if (discardCount > 12 && discardCount <= 22)
        {
            index = 2;
        }
        else if (discardCount > 2 && discardCount <= 12)
        {
            index = 1;
        }

        for (int i = 0; i < cardBackObjects.Length; i++)
        {
            if (i < index)
            {
                cardBackObjects[i].SetActive(true);
            }
            else
            {
                cardBackObjects[i].SetActive(false);
            }
        }

        container.localPosition = new Vector3(posContainerX[index],posContainerY[index], 0);
    }

}
