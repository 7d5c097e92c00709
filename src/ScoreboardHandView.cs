/*
 * Reveals one player's hand on the scoreboard. Show lays out the melds first through MeldsAreaView
 * and then the deadwood through DeadwoodView; with no melds it goes straight to the deadwood, and
 * with neither it raises OnShowEnd. Card views are container's children, used in order: each meld
 * takes the next unused ones, and the deadwood step re-reads container and takes the first ones.
 * Completion comes only from DeadwoodView's OnShowEnd, which is forwarded as OnShowEnd(eventName).
 * Hide puts every card back into container face down.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScoreboardHandView : MonoBehaviour
{
    public DeadwoodView deadwoodView;
    public MeldsAreaView meldsAreaView;
    public RectTransform container;
    public CardView[] cards;
    public string eventName;

    List<string> deadwoodCards;

    public event MainGameController.DChanged OnShowEnd;
    // Use this for initialization
    void Start()
    {
        OnShowEnd += delegate (object[] a) { };
        deadwoodView.OnShowEnd += delegate (object[] args) {
            // Forwards deadwood completion tagged with eventName, so listeners can tell which hand
            // finished.
            OnShowEnd(eventName);
        };

        meldsAreaView.OnShowEnd += delegate (object[] args) {
           
        };
    }

    // TEST
    IEnumerator Test()
    {
        yield return new WaitForSeconds(3f);
        FillDeadwood(new List<string>() { "As", "Ah", "Ac", "Ad"});
        var melds = new List<List<string>>();
        melds.Add(new List<string>() { "Jd", "Jh", "Jc", });
        melds.Add(new List<string>() { "2c", "3c", "4c", });
    }

    public void Show(List<string> deadwoodCards, List<List<Card>> melds)
    {
        // Kept so FillMeldsArea can show the deadwood after the melds.
        this.deadwoodCards = deadwoodCards;
        if (melds.Count > 0)
        {
            StartCoroutine(FillMeldsArea(melds));
        }
        else if (deadwoodCards.Count > 0)
        {
            FillDeadwood(deadwoodCards);
        } else
        {
            OnShowEnd(eventName);
        }
    }

    public void SetLayoffCards(List<string> layoffCards)
    {
        // An empty list returns here without calling deadwoodView.
        if(layoffCards.Count == 0)
        {
            return;
        }
        deadwoodView.SetLayoffCards(layoffCards);
    }

    public void Hide()
    {
        foreach (CardView card in cards)
        {
            // worldPositionStays false puts each card back into container's own layout before it
            // is turned face down and reactivated.
            card.transform.SetParent(container, false);
            card.SetBack();
            card.SetCardActive(true);
        }
        meldsAreaView.Hide();
    }


    void FillDeadwood(List<string> deadwoodCards)
    {
        // Reads container's children at this moment; there must be at least deadwoodCards.Count of
        // them.
        List<CardView> deadwoodCardView = container.GetComponentsInChildren<CardView>().ToList();
        for (int i = 0; i < deadwoodCards.Count; i++)
        {
            Debug.Log(deadwoodCards[i]);
            deadwoodCardView[i].SetSprite(deadwoodCards[i]);
            deadwoodCardView[i].name = deadwoodCards[i];
        }
        // Only the cards that just received a face are passed on.
        List<CardView> cvx = deadwoodCardView.Take(deadwoodCards.Count).ToList();
        deadwoodView.Show(cvx);
    }

    IEnumerator FillMeldsArea(List<List<Card>> melds)
    {
        var cvx = container.GetComponentsInChildren<CardView>().ToList();
        for (int i = 0; i < melds.Count; i++)
        {
            // Every container is sized before any card moves, so positions are computed against
            // final widths.
            meldsAreaView.SetContainersSize(melds.Count, melds[i].Count, i);
        }
        // SHOW MELDS
        for(int i = 0; i < melds.Count; i++)
        {
            // Takes the first n cards and removes them from the front, so melds of 3 and 4 use
            // cards 0-2 and then 3-6.
            var mcv = cvx.Take(melds[i].Count).ToList();
            for (int j = 0; j < melds[i].Count; j++)
            {
                cvx.RemoveAt(0);
                mcv[j].SetSprite(melds[i][j].CardId);
                mcv[j].name = melds[i][j].CardId;
            }
            meldsAreaView.Show(mcv, i, melds.Count);
            // Melds start 0.3 s apart, with a further 0.5 s before the deadwood.
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(0.5f);
        if(deadwoodCards != null)
        {
            FillDeadwood(deadwoodCards);
        }  
    }

    public void SetCountDeadwood(DeadwoodCountView deadwoodCount)
    {
        deadwoodView.SetDeadwoodCount(deadwoodCount);
    }
}
