/*
 * Lays CardView objects out one after another in a row inside container, then raises OnShowEnd. It
 * finds or deactivates cards in that row by matching their GameObject names against given ids. It
 * also places a DeadwoodCountView right after the last card. Card size and overlap are fixed pixel
 * values here, not read from the cards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ru.evrevex.spades;
using System.Linq;

public class DeadwoodView : MonoBehaviour {
    public event MainGameController.DChanged OnShowEnd;

    public RectTransform container;
    void Start()
    {
        OnShowEnd += delegate (object[] a) { };
    }
    int cardW = 142;
    int cardH = 198;

    /// <summary>
    /// Cards overlap by this much, so each card sits cardW - spacing = 54 units after the previous
    /// one.
    /// </summary>
    int spacing = 88;
    public void Show(List<CardView> cards) {
        StartCoroutine(ShowCoroutine(cards));
    }

    /// <summary>
    /// With cards present, the counter goes half a card width (71) to the right of the last
    /// CardView in hierarchy order; an empty container puts it at the container's position.
    /// </summary>
    public void SetDeadwoodCount(DeadwoodCountView dcv) {
        var containerCards = container.GetComponentsInChildren<CardView>().ToList();
        if (containerCards.Count > 0)
        {
            Vector3 pos = containerCards.Last().GetComponent<RectTransform>().position;
            pos.x = pos.x + cardW / 2;
            dcv.rectTransform.position = pos;
        }
        else {
            dcv.rectTransform.position = container.position;
        }
    }

    IEnumerator ShowCoroutine(List<CardView> cards)
    {
        // Centres the row against a ten-card width using integer maths: 10 cards give dx = 71, and
        // 7 cards give 71 + 3*54/2 = 152; more than ten cards make the extra term negative.
        float dx = cardW / 2 + (10 - cards.Count) * (cardW - spacing) / 2;
        for (var i = 0; i < cards.Count; i++)
        {
            CardView card = cards[i];
            // Keeping the world position lets InitTransition animate each card from where it was
            // to its slot over 0.25s, with 0.1s between starts.
            card.transform.SetParent(container, true);
            Vector2 pos = card.GetComponent<RectTransform>().anchoredPosition;
            pos.x = container.anchoredPosition.x + (cardW - spacing) * i + dx;
            pos.y = 0;
            card.InitTransition(pos, 0.25f);
            yield return new WaitForSeconds(0.1f);
        }

        // Waits a further second after the last card starts moving before reporting completion.
        yield return new WaitForSeconds(1f);
        OnShowEnd(new object[] { this });
    }

    /// <summary>
    /// Matches by GameObject name with a linear IndexOf per card; unmatched cards are left as they
    /// are.
    /// </summary>
    public void SetLayoffCards(List<string> layoffCards) {
        var list = container.GetComponentsInChildren<CardView>().ToList();
        foreach (var item in list)
        {
            if (layoffCards.IndexOf(item.name) > -1)
            {
                item.SetCardActive(false);
            }
        }
    }

    public List<CardView> GetLayoffCards(List<string> cardIds) {
        var list = container.GetComponentsInChildren<CardView>().ToList();
        var ret = new List<CardView>();
        foreach (var item in list)
        {
            if (cardIds.IndexOf(item.name) > -1)
            {
                ret.Add(item);
            }
        }

        return ret;
    }
}
