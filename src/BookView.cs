/*
 * Shows the cards played onto the table and moves them off again in answer to logic calls. Three
 * card views are spawned up front and kept in the shared cards array by position, with one extra
 * slot for a card handed in from the player. Each public handler takes a params array whose first
 * element is the real argument array, and its first value is a 1-based position. Animated adds and
 * hides report back through OnResult after their tweens, while the Fast variants snap into place
 * and raise nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using ru.evrevex.translate;
using ru.evrevex.logic;

public class BookView : GameComponentBase
{
    /// <summary>
    /// The array has one extra slot past this index; FastHidePlayerCards fills it and both hide
    /// paths clear it.
    /// </summary>
    const int COUNT_CARD = 3;
    const int CARD_WIDTH = 184;
    const int CARD_HEIGHT = 258;
    //Префаб карточки
    public GameObject cardPrefab;
    //Позода для карточек
    public Transform container;
    //Позиции на столе для карт
    public Transform[] positionsInBook;
    public Transform[] positionsInHand;
    //Массив карточек
    private CardView[] cards;
    private CardView playerCards;
    //Счетчик для карет
    private int currentCountCard;
    public AudioSource cardToBookSound;

    public override event DLogicEvent OnResult;

    // Use this for initialization
    void Start ()
    {
        BookGenerate();
    }

    private void HideCards()
    {
        for (int i = 0; i < cards.Length; i++)
        {
            SetActiveCard(i, false);
        }
    }

    public void BookGenerate(params object[] args)
    {
        currentCountCard = 0;
        CardsGenerate();
    }

    public void CardsGenerate()
    {
        cards = new CardView[COUNT_CARD + 1];
        StartCoroutine(AutoGenerationCards());
    }

    /// <summary>
    /// Spawns one card per frame and disables all three after the last one, so the add methods need
    /// this to have finished, because until then their slots are null.
    /// </summary>
    private IEnumerator AutoGenerationCards()
    {
        while (currentCountCard < COUNT_CARD)
        {
            GameObject newCard = Instantiate(cardPrefab);
            newCard.transform.SetParent(container, false);
            newCard.tag = "Book";
            cards[currentCountCard] = newCard.GetComponent<CardView>();
            // Each card starts transparent so that a later fade-in begins at alpha 0. 0.78 is the
            // scale every book card is brought to.
            cards[currentCountCard].cardFrankCreator.SetColor(new Color(1f, 1f, 1f, 0f));
            cards[currentCountCard].GetComponent<RectTransform>().localScale = new Vector2(0.78f, 0.78f); 
            
            currentCountCard++;
            yield return new WaitForEndOfFrame();
            if (currentCountCard >= COUNT_CARD)
            {
                HideCards();
            }
        }
    }

    private void SetActiveCard(int index, bool active)
    {
        if (cards[index] != null)
        {
            if (!active)
                cards[index].cardFrankCreator.SetColor(new Color(1f, 1f, 1f, 0f));
            cards[index].gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// args[0] wraps {int position, string card id}, so {2, "Jd"} fills slot 1. The card appears at
    /// that slot's hand position, already at its book angle and drawn above the others, then fades
    /// in and slides to the book position over 0.2 seconds.
    /// </summary>
    public void AddCard(params object[] args)
    {
        args = args[0] as object[];
        int cardIndex = ((int)args[0]) - 1;
        SetActiveCard(cardIndex, true);
        cards[cardIndex].SetSprite((string)args[1]);
        cards[cardIndex].transform.SetAsLastSibling();
        cards[cardIndex].transform.localPosition = positionsInHand[cardIndex].localPosition;
        cards[cardIndex].transform.eulerAngles = positionsInBook[cardIndex].eulerAngles;
        // HandleOnTransitionEnd unsubscribes after the first arrival, so the later hide movement
        // does not raise the add event again.
        cards[cardIndex].OnTransitionEnd += HandleOnTransitionEnd;
        cards[cardIndex].ShowAlpha(0.2f);
        cardToBookSound.Play();
        cards[cardIndex].InitTransition(positionsInBook[cardIndex].localPosition, 0.2f);
    }

    /// <summary>
    /// args[0] wraps {int position, CardView}. The given card replaces the slot's reference and
    /// keeps its local x after reparenting. It starts at y -370, then slides to the book position
    /// while shrinking to 0.78.
    /// </summary>
    public void AddPlayerCard(params object[] args)
    {
        args = args[0] as object[];
        int cardIndex = ((int)args[0]) - 1;
        CardView playerCard = (CardView)args[1];
        cards[cardIndex] = playerCard;
        playerCard.gameObject.tag = "Book";
        playerCard.OnTransitionEnd += HandleOnTransitionEnd;
        playerCard.transform.SetParent(container, false);
        playerCard.transform.localPosition = new Vector3(playerCard.transform.localPosition.x, -370, playerCard.transform.localPosition.z);
        cardToBookSound.Play();
        playerCard.InitTransition(positionsInBook[cardIndex].transform.localPosition, 0.2f);
        // Adds the angle difference in one step, so the card jumps to the book angle instead of
        // tweening.
        playerCard.transform.Rotate(positionsInBook[cardIndex].transform.eulerAngles - playerCard.transform.eulerAngles);
        playerCard.InitResize(new Vector2(0.78f, 0.78f), 0.2f);
    }

    private void HandleOnTransitionEnd(object[] args)
    {
        Debug.Log("HandleOnTransitionEnd" + ((CardView)args[0]).name);
        ((CardView)args[0]).OnTransitionEnd -= HandleOnTransitionEnd;
        StartCoroutine(Pause("EventEndAddCardToBook", 0.1f));
    }

    IEnumerator Pause(string nameEvent, float delay)
    {
        yield return new WaitForSeconds(delay);
        OnResult(this, new LogicEventArgs(nameEvent));
    }

    /// <summary>
    /// args[0] wraps {int position, float delay}. The delay must be boxed as a float, because
    /// unboxing a double to float throws InvalidCastException.
    /// </summary>
    public void HideCards(params object[] args)
    {
        args = args[0] as object[];
        int index = ((int)args[0]) - 1;
        float delay = (float)args[1];
        StartCoroutine(HideCards(index, delay));
    }

    /// <summary>
    /// Every slot fades out, moves and turns toward the single hand position picked by index over
    /// 0.2 seconds, and the end event follows one second later.
    /// </summary>
    private IEnumerator HideCards(int index, float delay)
    {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].HideAlpha(0.2f);
            Vector3 endAngle = positionsInHand[index].eulerAngles;
            cards[i].InitRotate(endAngle, 0.2f);
            cards[i].InitTransition(positionsInHand[index].localPosition, 0.2f);
        }
        cards[COUNT_CARD] = null;
        StartCoroutine(Pause("EventEndHideCardsFromBook", 1f));
    }

    /// <summary>
    /// Instant hide: each non-null card goes to alpha 0 and snaps to the chosen hand position, and
    /// no event is raised.
    /// </summary>
    public void FastHideCards(params object[] args)
    {
        args = args[0] as object[];
        int index = ((int)args[0]) - 1;
        for (int i = 0; i < cards.Length; i++)
        {
            if (cards[i] != null)
            {
                cards[i].cardFrankCreator.SetColor(new Color(1f, 1f, 1f, 0f));
                Vector3 endAngle = positionsInHand[index].eulerAngles;
                cards[i].transform.eulerAngles = endAngle;
                cards[i].transform.localPosition = positionsInHand[index].localPosition;
            }
        }
        cards[COUNT_CARD] = null;
    }

    /// <summary>
    /// args[0] wraps {CardView}. The card is parked at hand position COUNT_CARD and stored in the
    /// extra slot.
    /// </summary>
    public void FastHidePlayerCards(params object[] args)
    {
        args = args[0] as object[];
        CardView playerCard = (CardView)args[0];
        playerCard.gameObject.tag = "Book";
        playerCard.transform.SetParent(container, false);
        playerCard.transform.localPosition = positionsInHand[COUNT_CARD].localPosition;
        cards[COUNT_CARD] = playerCard;
    }

    /// <summary>
    /// Instant add: the card shows at full alpha directly at its book position and angle, and only
    /// the scale still tweens. Nothing subscribes to OnTransitionEnd, so no event follows.
    /// </summary>
    public void FastAddCard(params object[] args)
    {
        args = args[0] as object[];
        int cardIndex = ((int)args[0]) - 1;
        SetActiveCard(cardIndex, true);
        cards[cardIndex].gameObject.tag = "Book";
        cards[cardIndex].SetSprite((string)args[1]);
        cards[cardIndex].transform.SetAsLastSibling();
        cards[cardIndex].transform.eulerAngles = positionsInBook[cardIndex].eulerAngles;
        cards[cardIndex].cardFrankCreator.SetColor(new Color(1f, 1f, 1f, 1f));
        cards[cardIndex].transform.localPosition = positionsInBook[cardIndex].localPosition;
        cards[cardIndex].InitResize(new Vector2(0.78f, 0.78f), 0.2f);
    }
}
