/*
 * Draws the stock pile and the cards taken from it. The back container slides between x = -24
 * (shown) and x = -1000 (hidden), either at once or over about 0.2 s through Update and
 * Transition, which raise end_show_stock when done. A drawn card is instantiated and set up; at
 * the end of that frame a callback routes it by destination code, and most routes just raise an
 * OnResult event carrying the CardView. SetStockCount writes the count and sets how many back
 * images are stacked, moving the pile art to match.
 */
using System;
using System.Collections;
using ru.evrevex.logic;
using ru.evrevex.mvc.components;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;

public class StockView : GameComponentBase, IGameComponent
{

    public GameObject cardPrefab;
    public RectTransform cardsBackContainer;
    public Transform container;
    public Transform opponentHandPosition;
    public Text cardsInStock;
    public Button stockButton;
    public GameObject[] cardBackObjects;
    public Image backImg;

    /// <summary>
    /// Slide progress from 0 to 1. moving gates Update, and startPosition and endPosition hold the
    /// ends of the slide.
    /// </summary>
    private float f_position = 0;
    private bool moving = false;
    private Vector3 startPosition;
    private Vector3 endPosition;

    /// <summary>
    /// Offsets for each stack height, indexed by the number of visible back images minus one.
    /// </summary>
    private float[] posContainerX = { -25, -22.3f, -21 };
    private float[] posContainerY = { -24, -18.5f, -11 };

    private float[] posBackX = { 2, 5.53f, 7.6f };
    private float[] posBackY = { 4.78f, 9.96f, 14.7f };

    public override event DLogicEvent OnResult;

    private float[] posCardsBackContainerXY = { -24f, -29f };
    /// <summary>
    /// Slide time in seconds: progress grows by deltaTime / 0.2 each frame.
    /// </summary>
    private float smoothAnimation = 0.2f;

    private void Update()
    {
        if (moving)
        {
            Transition();
        }
    }

    public void Show(params object[] args)
    {
        f_position = 0;
        // The slide starts from wherever the container is now, so a call during a slide continues
        // from the current position.
        startPosition = cardsBackContainer.localPosition;
        endPosition = new Vector3(-24f, cardsBackContainer.localPosition.y, cardsBackContainer.localPosition.z);
        moving = true;
    }

    public void FastShow(params object[] args)
    {
        // Instant moves stop any running slide and raise no end_show_stock.
        cardsBackContainer.localPosition = new Vector3(-24f, cardsBackContainer.localPosition.y, cardsBackContainer.localPosition.z);
        moving = false;
    }

    public void Hide(params object[] args)
    {
        f_position = 0;
        startPosition = cardsBackContainer.localPosition;
        endPosition = new Vector3(-1000f, cardsBackContainer.localPosition.y, cardsBackContainer.localPosition.z);
        moving = true;
    }

    public void FastHide(params object[] args)
    {
        cardsBackContainer.localPosition = new Vector3(-1000f, cardsBackContainer.localPosition.y, cardsBackContainer.localPosition.z);
        moving = false;
    }


    public void DrawCard(params object[] args)
    {
        // args[0] is an object[] holding a player code and a card id. Codes 0 to 3 send the card
        // to the discard, the opponent hand, the player hand or an instant discard. Any other code
        // leaves the card where it was created.
        args = args[0] as object[];
        Debug.Log("StockView - DrawCard: playerId = " + (int)args[0] + " cardId = " + (string)args[1]);
        StartCoroutine(CreateTopCard((string)args[1], new Vector3(0f, 0f, 0f), delegate (CardView card)
        {
            Debug.Log(card);
            switch ((int)args[0])
            {
                case 0:
                    AddCardToDiscard(card);
                    break;
                case 1:
                    AddCardToOpponentHand(card);
                    break;
                case 2:
                    AddCardToPlayerHand(card);
                    break;
                case 3:
                    FastAddCardToDiscard(card);
                    break;
            }
        }));
    }

    public void CreateOpponentCard(params object[] args)
    {
        args = args[0] as object[];
        Debug.Log("StockView - CreateOpponentCard: playerId = " + (int)args[0] + " cardId = " + (string)args[1] + " action = " + (string)args[2]);
        // The new card starts at the opponent hand position. The logic gets the player code, the
        // card and the action string.
        StartCoroutine(CreateTopCard((string)args[1], opponentHandPosition.localPosition, delegate (CardView card)
        {
            OnResult(this, new LogicEventArgs("on_discard_opponent_card", new object[] { (int)args[0], card, (string)args[2] }));
        }));
    }

    IEnumerator CreateTopCard(string cardId, Vector3 position, Action<CardView> callback = null)
    {
        var newCard = Instantiate(cardPrefab);
        newCard.transform.SetParent(container, false);
        CardView cv = newCard.GetComponent<CardView>();
        cv.cardFrankCreator.SetColor(new Color(1f, 1f, 1f, 1f));
        cv.GetComponent<RectTransform>().localScale = new Vector2(0.85f, 0.85f);
        cv.transform.localPosition = position;
        cv.model = new Card(cardId);
        cv.gameObject.name = cardId;
        // The callback waits until the end of the current frame, so receivers get a card whose
        // setup has already been applied.
        yield return new WaitForEndOfFrame();

        if (callback != null)
        {
            callback(cv);
        }
    }

    public void OnClick()
    {
        Debug.Log("StockView - OnClick");
        OnResult(this, new LogicEventArgs("btn_stock"));
    }

    public void SetStockButton(params object[] args)
    {
        args = args[0] as object[];
        stockButton.interactable = (bool)args[0];
    }

    public void SetStockCount(params object[] args)
    {
        args = args[0] as object[];
        int count = (int)args[0];
        cardsInStock.text = count.ToString();

        // Stack thresholds: above 22 gives 3 backs, 13 to 22 gives 2, 3 to 12 gives 1, and 2 or
        // fewer gives 0. For example, a count of 15 gives 2, so backImg moves to (5.53, 9.96) and
        // the card container to (-22.3, -18.5).
        int backSetNum = 0;
        if (count > 22)
        {
            backSetNum = 3;
        }
        else if (count > 12 && count <= 22)
        {
            backSetNum = 2;
        }
        else if (count > 2 && count <= 12)
        {
            backSetNum = 1;
        }
        // Backs with an index below backSetNum are shown; the rest are hidden.
        for (int i = 0; i < cardBackObjects.Length; i++)
        {
            if (i < backSetNum)
            {
                cardBackObjects[i].SetActive(true);
            }
            else
            {
                cardBackObjects[i].SetActive(false);
            }
        }

        // With no backs shown, both positions keep their last values.
        if (backSetNum == 0) return;
        var pos = backImg.GetComponent<RectTransform>().anchoredPosition;
        pos.x = posBackX[backSetNum - 1];
        pos.y = posBackY[backSetNum - 1];
        backImg.GetComponent<RectTransform>().anchoredPosition = pos;
        container.localPosition = new Vector3(posContainerX[backSetNum - 1], posContainerY[backSetNum - 1], 0);
    }

    private void AddCardToDiscard(CardView cv)
    {
        OnResult(this, new LogicEventArgs("on_add_stockcard_to_discard", new object[]{cv}));
    }

    private void FastAddCardToDiscard(CardView cv)
    {
        OnResult(this, new LogicEventArgs("on_fast_add_stockcard_to_discard", new object[] { cv }));
    }

    private void AddCardToPlayerHand(CardView cv)
    {
        OnResult(this, new LogicEventArgs("on_add_stockcard_to_player", new object[] { cv, "stock" }));
    }

    private void AddCardToOpponentHand(CardView cv)
    {
        // The card fades, rotates and moves to the opponent hand over 0.2 s. The transition-end
        // handler then finishes the draw.
        cv.OnTransitionEnd += new MainGameController.DChanged(TopCard_OnTransitionEnd);
        cv.HideAlpha(0.2f);
        Vector3 rotateVector = opponentHandPosition.eulerAngles;
        cv.InitRotate(rotateVector, 0.2f);
        cv.InitTransition(opponentHandPosition.localPosition, 0.2f);
    }

    private void TopCard_OnTransitionEnd(object[] args)
    {
        CardView cv = (CardView)args[0];

        // The card is destroyed 0.1 s later, while end_draw_card is raised at once.
        Destroy(cv.gameObject, 0.1f);

        OnResult(this, new LogicEventArgs("end_draw_card"));
    }

    private void Transition()
    {
        // At 60 fps each frame adds about 0.083, so the slide takes about twelve frames.
        f_position += Time.deltaTime / smoothAnimation;
        if (f_position < 1f)
        {
            cardsBackContainer.localPosition = Vector3.Lerp(startPosition, endPosition, f_position);
        }
        else
        {
            // The last frame lands exactly on endPosition, clears moving and raises
            // end_show_stock, after either Show or Hide.
            cardsBackContainer.localPosition = Vector3.Lerp(startPosition, endPosition, 1f);
            moving = false;
            OnResult(this, new LogicEventArgs("end_show_stock"));
        }
    }
}
