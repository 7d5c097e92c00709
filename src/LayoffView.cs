/*
 * Shows the cards laid off onto melds. For each card id it spawns a card from the prefab in
 * container, one per frame, starting on the matching deadwood card at 0.6 scale. Refresh then
 * starts moving them all into a centred row, and OnShowEnd("layoff") is raised one second later.
 * cards holds only the views from the latest Show, and Hide destroys them.
 */
using DG.Tweening;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LayoffView : MonoBehaviour
{
    public RectTransform container;
    public List<CardView> cards;
    public GameObject cardPrefab;
    int cardW = 142;
    int cardH = 198;
    /// <summary>
    /// Overlap between neighbours, so each card advances cardW - spacing = 92 units.
    /// </summary>
    int spacing = 50; // немного скатываем(48) массив
    List<List<Card>> melds;

    public event MainGameController.DChanged OnShowEnd;
    // Use this for initialization
    void Start()
    {
        // The empty handler keeps OnShowEnd non-null for the direct call at the end of the
        // coroutine.
        OnShowEnd += delegate (object[] a) { };
    }

    IEnumerator Test()
    {
        yield return new WaitForSeconds(3f);
    }

    public void SetContainersSize(RectTransform[] meldContainers)
    {
    }

    public void Show(List<string> cardsId, List<CardView> deadwoodCards, List<List<Card>> _melds)
    {
        // обнулить коллекцию
        cards = new List<CardView>();
        melds = _melds;
        // cards is replaced before the coroutine fills it, so Hide only destroys cards from the
        // latest Show.
        StartCoroutine(GenerateLayoffCards(cardsId, deadwoodCards));
    }


    public void Hide()
    {
        foreach(CardView card in cards)
        {
            // Destruction is delayed 0.1 s, but the list is cleared at once, so a new Show starts
            // empty.
            Destroy(card.gameObject, 0.1f);
        }
        cards.Clear();
    }
    /// <summary>
    /// Last cards
    /// </summary>
    /// <param name="cardsId"></param>
    /// <returns></returns>
    IEnumerator GenerateLayoffCards(List<string> cardsId, List<CardView> deadwoodCards)
    {
        yield return new WaitForSeconds(.1f);
        for (int i = 0; i < cardsId.Count; i++)
        {
            #region REFACTORING
            GameObject newCard = Instantiate<GameObject>(cardPrefab);
            newCard.transform.SetParent(container.transform, false);
            CardView cv = newCard.GetComponent<CardView>();
            // Pairs the i-th laid-off card with the i-th deadwood card, so deadwoodCards needs at
            // least cardsId.Count entries.
            CardView deadwoodCard = deadwoodCards[i];
            // перемещение в начало к котловым картам
            Debug.Log(deadwoodCard.transform.position);
            // Copies the world position so the new card appears on top of its deadwood card before
            // it moves.
            cv.transform.position = deadwoodCard.transform.position;
            cv.GetComponent<RectTransform>().localScale = new Vector2(0.6f, 0.6f);
            cv.SetSprite(cardsId[i]);
            cv.name = cardsId[i];
            cards.Add(cv);
            #endregion
            yield return new WaitForEndOfFrame();
        }
        // Refresh only starts the moves; the one-second wait before OnShowEnd runs while they
        // play.
        Refresh();
        yield return new WaitForSeconds(1f);
        OnShowEnd("layoff");
    }

    void Refresh()
    {
        // Centres the row as if there were room for ten cards, in integer math: 3 cards give (10 -
        // 3) * 92 / 2 = 322. With more than ten cards the offset turns negative.
        float offset = (10 - cards.Count) * (cardW - spacing) / 2;
        for (int i = 0; i < cards.Count; i++)
        {
            CardView cv = cards[i];
            cv.transform.SetParent(container.transform, false);
            Vector2 pos = cv.GetComponent<RectTransform>().anchoredPosition;
            // добавитьна смещение завист. от количества добавленных карт
            pos.x = container.anchoredPosition.x + (cardW - spacing) * i + offset;
            pos.y = 0; // стабильность Y
            cv.InitTransition(pos);
        }
    }
}
