/*
 * Builds the deck one card per frame and animates the deal. DeckGenerate reuses an existing full
 * deck or starts AutoGenerationCards, which reports "EventOnDeckGenerateCompleted". CardsDraw
 * plays the deal clips, then fades cards and moves them toward hand positions and reports
 * "EventOnDrawCompleted". RefreshDeck restores every card's position, rotation and opacity.
 */
using UnityEngine;
using System.Collections;
using ru.evrevex.logic;
using System.Collections.Generic;
using System;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class DeckView : GameComponentBase, IGameComponent
{

    public override event DLogicEvent OnResult;

    void Start()
    {
        firstUpdate = true;
    }

    void Update()
    {
        if (firstUpdate)
        {
            firstUpdate = false;
        }

    }

    public void DeckGenerate(params object[] args)
    {
        currentCountCard = 0;

        // A list holding all 24 cards is kept and completion is reported at once; any other count
        // builds a new list.
        if (cards != null && cards.Count == COUNT_CARD)
        {
            OnResult(this, new LogicEventArgs("EventOnDeckGenerateCompleted"));
            return;
        }

        CardsGenerate();
    }

    public void CardsGenerate()
    {
        cards = new List<FlatCardView>();

        StartCoroutine(AutoGenerationCards());
    }

    IEnumerator AutoGenerationCards()
    {
        while (currentCountCard < COUNT_CARD)
        {
            GameObject newCard = Instantiate(cardPrefab);
            newCard.transform.SetParent(container,false);
          
            cards.Add(newCard.GetComponent<FlatCardView>());
            currentCountCard++;

            // Waiting one frame between cards spreads the 24 instantiations over 24 frames.
            yield return new WaitForEndOfFrame();

            if (currentCountCard >=COUNT_CARD)
            {
                OnResult(this, new LogicEventArgs("EventOnDeckGenerateCompleted"));
            } 
        }
       
    }

    public void CardsDraw(params object[] args)
    {
         StartCoroutine(Draw());    
    }

    IEnumerator Draw()
    {
        PlayDrawAnimation();

        // Three seconds covers the staggered draw clips, which take about 0.6 s for each group of
        // six.
        yield return new WaitForSeconds(3f);

        // Cards 6 to 11 go to positionsInHand[1] and cards 18 to 23 go to positionsInHand[3];
        // cards 0 to 5 and 12 to 17 stay in place.
        PlayAlphaAnimation(6, 12, 1);
        PlayAlphaAnimation(18, COUNT_CARD, 3);

        // This is raised as soon as the fades and moves start; they finish about 0.2 s later.
        OnResult(this, new LogicEventArgs("EventOnDrawCompleted"));
    }

    void PlayDrawAnimation()
    {
        StartCoroutine(AutoDrawCards("1to4_", 18, COUNT_CARD));
        StartCoroutine(AutoDrawCards("1to2_", 6, 12));
    }

    IEnumerator AutoDrawCards(string anim, int start, int stop)
    {
        for (int i = start; i < stop; i++)
        {
            // Range with int arguments excludes the maximum, so the clip suffix is 0 to 5.
            int rnd = UnityEngine.Random.Range(0, 6);
            cards[i].animation.Play(anim + rnd);
            yield return new WaitForSeconds(0.1f);
        }
    }

    void PlayAlphaAnimation(int start, int stop,int index)
    {
        for (int i = start; i < stop; i++)
        {
            cards[i].HideAlpha(0.2f);
            cards[i].InitRotate(positionsInHand[index].eulerAngles);
            cards[i].InitTransition(cards[i].transform.position,positionsInHand[index].position);
        }
    }

    public void RefreshDeck(params object[] args)
    {
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].transform.localPosition = new Vector3(0, 0, 0);
            cards[i].transform.eulerAngles = new Vector3(0, 0, 0);
            cards[i].mainSpr.color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
