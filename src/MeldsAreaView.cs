/*
 * Lays out each meld's cards in its own container. SetContainersSize widens one container to fit
 * its meld. Show starts a coroutine that reparents the meld's cards, slides them into an
 * overlapping row beside that container's marker and then raises OnShowEnd. Sizing and placement
 * read the same _spacing entry, so container widths match card positions. Hide sets every
 * container's width back to zero.
 */
using ru.evrevex.spades;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MeldsAreaView : MonoBehaviour
{
    public RectTransform[] containers;
    public RectTransform[] markers;
    int cardW = 142; // для UI так как карты подняты верх пришлось включить размер карты
    int cardH = 198; // для UI так как карты подняты верх пришлось включить размер карты
    /// <summary>
    /// Rows are indexed by meld count 1 to 3 and columns by meld length 3 to 5; values outside
    /// those ranges throw IndexOutOfRangeException.
    /// </summary>
    int[][] _spacing = new int[][]
    {
            new int[]{25, 25, 25},
            new int[]{25, 50, 85},
            new int[]{85, 85, 85},
    };

    public event MainGameController.DChanged OnShowEnd;
    // Use this for initialization
    void Start()
    {
        OnShowEnd += delegate (object[] a) { };
    }

    public void SetContainersSize(int meldsCount, int cardsCount, int index)
    {
        int spacing = _spacing[meldsCount - 1][cardsCount - 3];
        // For two melds of four cards the spacing is 50, so the width is (142 - 50) * 4 + 50 =
        // 418, exactly three 92-unit steps plus one full card.
        float _w = (cardW - spacing) * cardsCount + spacing;
        containers[index].sizeDelta = new Vector2(_w, containers[index].sizeDelta.y);
        // The LayoutElement preferred size mirrors sizeDelta, so anything that lays out by
        // LayoutElement uses the new size.
        containers[index].GetComponent<LayoutElement>().preferredWidth = (containers[index].sizeDelta.x);
        containers[index].GetComponent<LayoutElement>().preferredHeight = (containers[index].sizeDelta.y);
    }

    public void Show(List<CardView> cards, int index, int count)
    {
        int spacing = _spacing[count - 1][cards.Count - 3];
        StartCoroutine(SetMeld(containers[index], markers[index], cards, spacing));
    }

    public void Hide()
    {
        foreach (RectTransform rt in containers)
        {
            // Only the width is reset; height is kept.
            rt.sizeDelta = new Vector2(0, rt.sizeDelta.y);
            rt.GetComponent<LayoutElement>().preferredWidth = (rt.sizeDelta.x);
            rt.GetComponent<LayoutElement>().preferredHeight = (rt.sizeDelta.y);
        }
    }


    IEnumerator SetMeld(RectTransform container, RectTransform marker, List<CardView> cards, int spacing)
    {
        // Integer division gives 71, half a card, added to every x.
        float dx = cardW / 2;
        for (int i = 0; i < cards.Count; i++)
        {
            CardView cv = cards[i];
            // worldPositionStays true keeps the card where it is on screen, so its transition
            // starts from there.
            cv.transform.SetParent(container, true);
            Vector3 pos = cv.GetComponent<RectTransform>().localPosition;
            // With spacing 25 the step is 117, so card i goes to marker.x + 117 * i + 71.
            pos.x = marker.localPosition.x + (cardW - spacing) * i + dx;
            pos.y = 0; // стабильность Y
            cv.InitTransition(pos, 0.25f);
            // Cards start 0.1 s apart; OnShowEnd fires once the last one has started moving, not
            // when it arrives.
            yield return new WaitForSeconds(0.1f);
        }
        OnShowEnd(this);
    }
}
