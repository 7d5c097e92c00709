/*
 * Lays out and drives a fanned hand of card views under cardContainer. On Start it spawns
 * COUNT_CARD views one per frame, lines them up, and wires their touch and swipe events to the
 * handlers here. Public methods are commands whose payload arrives wrapped, so most of them first
 * unwrap args[0] as an object[]. They assign models, flip, fan, tint, add and remove cards, and
 * report progress through OnResult with names such as EventEndCardsFlip or end_draw_card. Layout
 * reads the active CardView children of the container in sibling order, and the cards list is kept
 * in step as views come and go.
 */
using ru.evrevex.logic;
using ru.evrevex.spades.models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HandView : GameComponentBase, IGameComponent
{
    /// <summary>
    /// Рука соперника, те карты, которые он выбрал на текущем этапе.
    /// </summary>
    public List<CardView> cards;

    //--- UI

    public GameObject cardPrefab;

    /// <summary>
    /// Left edge of the row: each card's x is this plus 156 per position, plus any centring shift.
    /// </summary>
    public Transform cardEdgeLeftPosition;
    /// <summary>
    /// Only its y is used, as the amount a selected card is raised above its fan height.
    /// </summary>
    public Transform cardSelectedPosition;

    public GameObject cardContainer;

    /// <summary>
    /// Indexed by meld order in RefreshMelds, so it needs at least as many colours as there are
    /// melds.
    /// </summary>
    public Color32[] colorMelds;

    //--- Data

    /// <summary>
    /// Количество карт.
    /// </summary>
    private const int COUNT_CARD = 10;

    /// <summary>
    /// Counts up while views are spawned and down while they are flipped; both coroutines run their
    /// loops from it.
    /// </summary>
    private int currentCountCard;

    /// <summary>
    /// Ширина карты в проекции.
    /// </summary>
    private const int CARD_WIDTH = 236;

    /// <summary>
    /// Высота карты в проекции.
    /// </summary>
    private const int CARD_HEIGHT = 330;

    /// <summary>
    /// Расстояние между картами.
    /// </summary>
    private const int SPACING = 80;

    /// <summary>
    /// Fan heights per card. Row n - 1 holds n offsets, one per position, read as extraDy[count -
    /// 1][i], so hands of up to 13 cards are covered. The end cards sit lower than the middle ones,
    /// which shapes the arc.
    /// </summary>
    float[][] extraDy = new float[][] {
        new float[] {22.5f },
        new float[]{ 22.5f, 22.5f },
        new float[] { 20f, 22.5f, 20f},
        new float[] { 20f, 22.5f, 22.5f, 20f },
        new float[] { 20f, 22.5f, 22.5f, 22.5f, 20f },
        new float[] { 15f, 20f, 22.5f, 22.5f, 20f, 15f },
        new float[] { 5f, 15f, 20f, 22.5f, 20f, 15f, 5f },
        new float[] { 0f, 10f, 17.5f, 22.5f, 22.5f, 17.5f, 10f, 0f },
        new float[] { -5f, 5f, 15f, 22.5f, 25f, 22.5f, 15f, 5f, -5f },
        new float[] { -10f, 5f, 15f, 22.5f, 30f, 30f, 22.5f, 15f, 5f, -10f },
        new float[] { -10f, 5f, 15f, 22.5f, 30f, 30f, 30f, 22.5f, 15f, 5f, -10f },
        new float[] { -10f, 5f, 15f, 22.5f, 30f, 32.5f, 32.5f, 30f, 22.5f, 15f, 5f, -10f },
        new float[] { -10f, 5f, 15f, 22.5f, 30f, 32.5f, 35f, 32.5f, 30f, 22.5f, 15f, 5f, -10f }
    };

    /// <summary>
    /// Total tilt in degrees spread across a hand of count cards, read as extraAngle[count - 1]. It
    /// has 13 entries, so the same 13-card limit applies.
    /// </summary>
    private float[] extraAngle = new float[]
    {
        0f,
        0f,
        8f,
        8f,
        8f,
        8f,
        8f,
        10f,
        12f,
        14f,
        16f,
        18f,
        18f,
    };

    //--- Handlers

    public override event DLogicEvent OnResult;

    /// <summary>
    /// Builds the starting hand as soon as the component starts.
    /// </summary>
    void Start()
    {
        HandGenerate();
    }
  
    public void HandGenerate(params object[] args)
    {
        // Resetting the counter before spawning makes AutoGenerationCards create a full set of
        // COUNT_CARD views.
        currentCountCard = 0;
        CardsGenerate();
    }

    /// <summary>
    /// Отображение карт.
    /// </summary>
    public void CardsGenerate()
    {
        cards = new List<CardView>();

        StartCoroutine(AutoGenerationCards());
    }

    private IEnumerator AutoGenerationCards()
    {
        while (currentCountCard < COUNT_CARD)
        {
            // Creates one view per frame. It is parented without keeping its world position, so it
            // takes the container's local layout, and then it is added to cards.
            GameObject newCard = Instantiate(cardPrefab);
            newCard.transform.SetParent(cardContainer.transform, false);

            cards.Add(newCard.GetComponent<CardView>());
            
            currentCountCard++;

            yield return new WaitForEndOfFrame();

            // After the last view, all views are lined up in a flat row and each one's events are
            // subscribed once.
            if (currentCountCard >= COUNT_CARD)
            {
                StartRefreshCards();

                for (int i = 0; i < this.cards.Count; i++)
                {
                    cards[i].OnCardTouch += HandleOnCardTouch;
                    cards[i].OnCardSwipe += HandleOnCardSwipe;
                }
            }
        }
    }

    private void HandleOnCardTouch(object[] args)
    {
        Debug.Log("HandleOnCardTouch");

        CardView card = (CardView)args[0];
        
        // Touching an unselected card raises it and drops every other card to its plain fan
        // height, so at most one card stays raised. Positions come from sibling order.
        if (!card.isSelected)
        {
            //--- Кликаем в закрытую карту

            CardView[] cardList = cardContainer.GetComponentsInChildren<CardView>();

            for (int i = 0; i < cardList.Length; i++)
            {
                CardView cardItem = cardList[i];

                if (card != cardItem)
                {
                    Vector3 end = new Vector3(cardItem.transform.localPosition.x, extraDy[cardList.Length - 1][i], cardItem.transform.localPosition.z);
                    cardItem.InitTransition(end, 0.2f);
                    cardItem.isSelected = false;
                }
                else
                {
                    // The raised height is the selected offset plus the card's own fan height,
                    // e.g. plus extraDy[9][4] = 30 for the fifth of ten cards.
                    Vector3 end = new Vector3(cardItem.transform.localPosition.x, cardSelectedPosition.localPosition.y + extraDy[cardList.Length - 1][i], cardItem.transform.localPosition.z);
                    cardItem.InitTransition(end, 0.2f);
                    cardItem.isSelected = true;
                }
            }
        }
        else
        {
            //--- Кликаем в выбранную карту

            if (card.isActivated)
            {
                // A second touch on a raised card that is activated reports it as chosen, tagged
                // "touch".
                OnResult(this, new LogicEventArgs("EventEndCardSelected", card.model, "touch"));
            }
            else
            {
                // Otherwise the card drops back by the same offset it was raised by.
                Vector3 end = new Vector3(card.transform.localPosition.x, card.transform.localPosition.y - cardSelectedPosition.localPosition.y, card.transform.localPosition.z);
                card.InitTransition(end, 0.2f);
                card.isSelected = false;
            }
        }
    }

    private void HandleOnCardSwipe(object[] args)
    {
        Debug.Log("HandleOnCardSwipe");

        CardView card = (CardView)args[0];

        // Swipes count only for activated cards and do not need the card to be selected first.
        if (card.isActivated)
        {
            OnResult(this, new LogicEventArgs("EventEndCardSelected", card.model, "swipe"));
        }        
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Показ руки.
    /// </summary>
    /// <param name="args"></param>
    public void Show(params object[] args)
    {
        // Needs an Animation component on this object holding a clip with this name.
        this.GetComponent<Animation>().Play("HandToTopAnimation");
    }

    /// <summary>
    /// Подсчет очков, открыть карты.
    /// </summary>
    /// <param name="args"></param>
    public void SeeCards(params object[] args)
    {
        //--- Присваиваем ID карт

        args = args[0] as object[];

        // Models are assigned to views by position, so there must be at least as many views as
        // cards. Naming each view after its CardId is what lets later lookups by name find it.
        List<Card> cards = (List<Card>)args[0];

        int count = cards.Count;

        for (int i = 0; i < count; i++)
        {
            Debug.Log(cards[i].CardId);

            this.cards[i].model = cards[i];

            this.cards[i].name = cards[i].CardId;
        }

        CardsFlip();
    }

    /// <summary>
    /// Обновление карт.
    /// </summary>
    public void StartRefreshCards()
    {
        CardView[] cardList = cardContainer.GetComponentsInChildren<CardView>();

        Debug.Log(" >> " + cardList.Length + " " + cards.Count);

        for (int i = 0; i < cardList.Length; i++)
        {
            // Places the cards in a flat row at y = 0 from the left edge, each 236 - 80 = 156
            // units right of the previous one; for example, position 3 sits 468 units right of the
            // edge.
            cardList[i].transform.localPosition = new Vector3(cardEdgeLeftPosition.localPosition.x + (CARD_WIDTH-SPACING) * i, 0f, cardList[i].transform.localPosition.z);
            cardList[i].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // Marks each view with the MyHand tag.
            cardList[i].tag = "MyHand";
        }
    }


    /// <summary>
    /// Линейное обновление карт.
    /// </summary>
    public void RefreshCards(params object[] args)
    {
        args = args[0] as object[];

        // Shifts the row right by half the width freed by views missing from the given id list,
        // which keeps it centred. For example, 10 views and 8 ids shift it by 2 * 156 / 2 = 156.
        // All values are ints, so the division is integer.
        float extraDx = (cards.Count - ((List<string>)args[0]).Count) * (CARD_WIDTH - SPACING) / 2;

        CardView[] cardList = cardContainer.GetComponentsInChildren<CardView>();

        for (int i = 0; i < cardList.Length; i++)
        {
            // Only x changes; each card keeps its height and glides to the new spot over 0.2 s.
            Vector3 end = new Vector3(cardEdgeLeftPosition.localPosition.x + (CARD_WIDTH - SPACING) * i + extraDx, cardList[i].transform.localPosition.y, cardList[i].transform.localPosition.z);
            cardList[i].InitTransition(end, 0.2f);
        }
    }
    /// <summary>
    /// Обновление углов.
    /// </summary>
    public void RefreshAngle(params object[] args)
    {
        CardView[] cardList = cardContainer.GetComponentsInChildren<CardView>();

        Debug.Log(cards.Count + " " + cardList.Length);

        // Centres the fan on the width of a full 10-card hand: 7 cards give (10 - 7) * 156 / 2 =
        // 234. With more than 10 cards the shift becomes negative.
        float extraDx = (COUNT_CARD - cardList.Length) * (CARD_WIDTH - SPACING) / 2;

        if (cardList.Length == 0)
        {
            return;
        }
        else if (cardList.Length == 1)
        {
            // A single card is straightened to 0 degrees and placed at the centring shift, with no
            // fan.
            Vector3 eulerAngles = cardList[0].GetComponent<RectTransform>().rotation.eulerAngles;
            cardList[0].transform.Rotate(new Vector3(0f, 0f, -eulerAngles.z));

            Vector3 end = new Vector3(cardEdgeLeftPosition.localPosition.x + (extraDx), extraDy[cardList.Length - 1][0], 0f);
            cardList[0].InitTransition(end, 0.2f);

            return;
        }

        // Spreads the total tilt evenly. For 5 cards, extraAngle[4] = 8 and the step is 2, giving
        // tilts of 4, 2, 0, -2 and -4 from left to right.
        float angle = extraAngle[cardList.Length - 1] / (cardList.Length - 1);

        float z = 0f;

        for (int i = 0; i < cardList.Length; i++)
        {
            z = extraAngle[cardList.Length - 1] / 2 - angle * i;

            Vector3 eulerAngles = cardList[i].GetComponent<RectTransform>().rotation.eulerAngles;

            // Rotating by the difference between the target and the current angle sets the tilt
            // rather than adding to the previous one.
            Vector3 v = new Vector3(0f, 0f, z - eulerAngles.z);
            cardList[i].transform.Rotate(v);

            // z is reset to 0, x adds the 156-unit step plus the centring shift, and y takes the
            // fan height for this position.
            Vector3 end = new Vector3(cardEdgeLeftPosition.localPosition.x + (CARD_WIDTH - SPACING) * i + (extraDx), extraDy[cardList.Length - 1][i], 0f);
            cardList[i].InitTransition(end, 0.2f);
        }
    }

    /// <summary>
    /// Переворот всех карт с последней карты.
    /// </summary>
    public void CardsFlip()
    {
        Debug.Log(cards.Count);

        // Reuses the spawn counter as a countdown from the last index, so the hand flips from its
        // last card towards its first.
        currentCountCard = cards.Count - 1;

        StartCoroutine(AutoCardsFlip());
    }

    private IEnumerator AutoCardsFlip()
    {
        while (currentCountCard >= 0)
        {
            // Needs each view's model to be set first, as SeeCards does.
            cards[currentCountCard].Flip(cards[currentCountCard].model.CardId, "NewCardFlip");

            currentCountCard--;

            yield return new WaitForSeconds(0.05f);

            if (currentCountCard < 0)
            {
                // After the last flip there is a one-second pause; then the flip is reported and
                // the hand is fanned out.
                yield return new WaitForSeconds(1);

                OnResult(this, new LogicEventArgs("EventEndCardsFlip"));

                RefreshAngle();
            }
        }
    }

    /// <summary>
    /// Завершение анимаций внутри компонента, посланные снаружи анимацией.
    /// </summary>
    public void OnAnimationCompleted(string nameAnim)
    {
        switch (nameAnim)
        {
            case "show":
                // Only the show animation is handled; any other name is ignored.
                OnResult(this, new LogicEventArgs("EventEndCardsDeal"));
                break;
        }
    }

    /// <summary>
    /// Установка интерактивности карт.
    /// </summary>
    public void SetActiveCardsInHand(params object[] args)
    {
        args = args[0] as object[];

        CardView[] cardList = cardContainer.GetComponentsInChildren<CardView>();

        foreach (CardView card in cardList)
        {
            if (card.gameObject.gameObject.activeSelf)
            {
                // Every active card gets this flag, whichever way it is set.
                card.isActivated = (bool)args[0];

                if ((bool)args[0])
                {
                    // When enabling, cards whose name is not in the list at args[1] get
                    // SetCardActive(false). args[1] is read only in this branch.
                    if (((List<string>)args[1]).IndexOf(card.name) == -1)
                    {
                        card.SetCardActive(false);
                    }
                }
                else
                {
                    // When disabling, every card gets SetCardActive(true).
                    card.SetCardActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Подсветить карту.
    /// </summary>
    public void SetCardToHand(params object[] args)
    {
        args = args[0] as object[];

        Card card = (Card)args[0];

        // Only the touch source moves the card back; for any other source the view is left
        // unchanged.
        if ((string)args[1] == "touch")
        {
            CardView[] cardList = cardContainer.GetComponentsInChildren<CardView>();

            // Matches views by model using ==. First throws if no view holds this card.
            CardView currentCardItem = cardList.Where(x => x.model == card).First();

            int idx = cardList.ToList().IndexOf(currentCardItem);

            // Returns the card to the plain fan height for its position and deselects it.
            Vector3 end = new Vector3(currentCardItem.transform.localPosition.x, extraDy[cardList.Length - 1][idx], currentCardItem.transform.localPosition.z);
            currentCardItem.InitTransition(end, 0.2f);
            currentCardItem.isSelected = false;
        }
    }


    /// <summary>
    /// Скинуть карты.
    /// </summary>
    public void RefreshHand(params object[] args)
    {
        // Moves the whole hand 500 units down at once.
        Vector3 end = new Vector3(GetComponent<RectTransform>().localPosition.x, GetComponent<RectTransform>().localPosition.y - 500, GetComponent<RectTransform>().localPosition.z);

        GetComponent<RectTransform>().localPosition = end;

        for (int i = 0; i < cards.Count; i++)
        {
            // The first COUNT_CARD views are reset face down, untinted, untilted, unselected and
            // inactive, kept in list order. Views past 10 are destroyed and removed, and i-- keeps
            // the next view from being skipped after RemoveAt.
            if (i < COUNT_CARD)
            {
                cards[i].transform.SetParent(cardContainer.transform, false);
                cards[i].transform.SetSiblingIndex(i);

                cards[i].transform.eulerAngles = new Vector3(0f, 0f, 0f);

                cards[i].SetColor(new Color(1f, 1f, 1f, 1f));
                cards[i].SetBack();

                cards[i].isSelected = false;
                cards[i].isActivated = false;
            }
            else
            {
                Destroy(cards[i].gameObject);
                cards.RemoveAt(i);
                i--;
            }
        }

        // The hand is then lined up flat again.
        StartRefreshCards();
    }

    /// <summary>
    /// Установка карт.
    /// </summary>
    public void FastRefreshHand(params object[] args)
    {
        args = args[0] as object[];

        List<Card> cardList = (List<Card>)args[0];

        StartCoroutine(_FastRefreshHand(cardList));
    }

    private IEnumerator _FastRefreshHand(List<Card> mainList)
    {
        int count = mainList.Count;

        // Adds at most one new view when the model list is longer. Its events are wired here
        // because it missed the subscription done at spawn.
        if (count > cards.Count)
        {
            GameObject newCard = Instantiate(cardPrefab);
            newCard.transform.SetParent(cardContainer.transform, false);

            //--- Инициализация

            CardView cv = newCard.GetComponent<CardView>();
            cv.OnCardTouch += HandleOnCardTouch;
            cv.OnCardSwipe += HandleOnCardSwipe;

            cards.Add(cv);

            // If no view was added there is no yield, so the rest of the method runs at once
            // inside StartCoroutine.
            yield return new WaitForEndOfFrame();
        }

        //--- Добавление карт в руку с условием, что эти карты должны находится в списке для установки

        for (int i = 0; i < this.cards.Count; i++)
        {
            Debug.Log("FastRefreshHand cardId = " + cards[i] + " i= " + i);

            // Views beyond the model list are destroyed, and i-- compensates for RemoveAt.
            if (i < count)
            {
                cards[i].isActivated = false;

                cards[i].model = mainList[i];
                this.cards[i].name = mainList[i].CardId;

                // Shows the card face directly, without a flip animation.
                this.cards[i].SetSprite(mainList[i].CardId);
                this.cards[i].SetColor(new Color(1f, 1f, 1f, 1f));

                cards[i].transform.SetParent(cardContainer.transform, false);
                cards[i].transform.SetSiblingIndex(i);
                cards[i].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                cards[i].tag = "MyHand";
            }
            else
            {
                Destroy(cards[i].gameObject);

                cards.RemoveAt(i);
                i--;
            }
        }

        // Fans the new hand, then reports completion.
        RefreshAngle();

        OnResult(this, new LogicEventArgs("end_fast_refresh_hand"));
    }

    /// <summary>
    /// Получить CardView по ID.
    /// </summary>
    public void GetCardViewById(params object[] args)
    {
        args = args[0] as object[];

        // The index is passed back unchanged in the result so the caller can match replies to
        // requests.
        int idx = (int)args[0];

        string cardId = (string)args[1];

        CardView[] cardList = cardContainer.GetComponentsInChildren<CardView>();

        // The first view named cardId wins; if none matches, no event is raised.
        foreach (CardView card in cardList)
        {
            if (card.name == cardId)
            {
                OnResult(this, new LogicEventArgs("EventGetCardViewById", idx, card));
                break;
            }
        }
    }

    /// <summary>
    /// Обновить композицию.
    /// </summary>
    public void RefreshMelds(params object[] args)
    {
        args = args[0] as object[];

        //--- Подсвечиваем все карты, находящиеся в композиции

        List<List<Card>> melds = (List<List<Card>>)args[0];

        int count = 0;

        // Clears every tint first, so cards that have left a meld lose their colour.
        foreach (CardView card in cards)
        {
            card.SetColor(new Color(1f, 1f, 1f));
        }

        foreach (List<Card> meldItem in melds)
        {
            foreach (CardView cardItem in cards)
            {
                // A card belongs to a meld when its model is in that meld's list. A card in
                // several melds ends with the colour of the last one.
                if (meldItem.IndexOf(cardItem.model) > -1)
                {
                    cardItem.SetColor(colorMelds[count]);
                }
            }

            count++;
        }
    }

    /// <summary>
	/// Добавить карту в руку.
	/// </summary>
    /// <param name="args">0 - CardView; 1 - deckSource</param>
	public void AddToHand(params object[] args)
    {
        args = args[0] as object[];

        CardView cardView = (CardView)args[0];

        string deckSource = (string)args[1];

        //--- Инициализация

        cardView.OnCardTouch += HandleOnCardTouch;
        cardView.OnCardSwipe += HandleOnCardSwipe;

        cards.Add(cardView);
        // This SetParent call keeps the world position; scale and rotation are then reset so the
        // card matches the others before fanning.
        cardView.transform.SetParent(cardContainer.transform);

        cardView.transform.localScale = new Vector3(1f, 1f, 1f);
        cardView.transform.eulerAngles = new Vector3(0f, 0f, 0f);

        cardView.tag = "MyHand";

        // Cards drawn from the stock get SetFlipSprite; cards from any other source keep their
        // sprite.
        if (deckSource == "stock")
        {
            cardView.SetFlipSprite();
        }

        RefreshAngle();

        // Reports end_draw_card after 0.2 s, the same length as the card transitions.
        StartCoroutine(Pause("end_draw_card", 0.2f));
    }

    /// <summary>
    /// Убрать карту из руки.
    /// </summary>
    public void DiscardFromHand(params object[] args)
    {
        //--- idx, item.CardId, targetView

        args = args[0] as object[];

        int idx = (int)args[0];

        string cardId = (string)args[1];

        string pileTarget = (string)args[2];

        CardView[] cardList = cardContainer.GetComponentsInChildren<CardView>();

        foreach (CardView card in cardList)
        {
            if (card.name == cardId)
            {
                // Unsubscribing first stops the discarded view from sending touches to this hand.
                card.OnCardTouch -= HandleOnCardTouch;
                card.OnCardSwipe -= HandleOnCardSwipe;

                cards.Remove(card);

                // The view is handed to the listener along with the index and the target pile, and
                // only then are the remaining cards refanned.
                OnResult(this, new LogicEventArgs("EventDiscardFromHand", idx, card, pileTarget));

                RefreshAngle();

                break;
            }
        }
    }


    /// <summary>
    /// Обновление ID рук.
    /// </summary>
    public void RefreshCardsId(params object[] args)
    {
        args = args[0] as object[];

        List<Card> mainList = (List<Card>)args[0];

        Debug.Log("this.cards.Count " + cards.Count);

        // Walking the list backwards and moving each view to the front leaves the children in list
        // order: for A, B, C the moves give C, then B C, then A B C.
        for (int i = mainList.Count - 1; i >= 0; i--)
        {
            // Throws if no view carries a model with this CardId.
            CardView currentCardItem = cards.Where(x => x.model.CardId == mainList[i].CardId).ToList()[0];
            currentCardItem.transform.SetAsFirstSibling();
        }

        RefreshAngle();

        // The completion event waits one second, covering the refan.
        StartCoroutine(Pause("end_refresh_cards_id", 1f));
    }

    /// <summary>
    /// Raises nameEvent through OnResult after delay seconds.
    /// </summary>
    private IEnumerator Pause(string nameEvent, float delay)
    {
        yield return new WaitForSeconds(delay);

        OnResult(this, new LogicEventArgs(nameEvent));
    }
}
