/*
 * Builds a card face or back out of layered UI images. SetCard splits a card id into rank and suit
 * and switches the background. FillNumCard or FillPersonCard then set the small suit marks and the
 * corner rank images, plus either the central pips or one picture image. Pip positions and angles
 * are copied from per-rank layout transforms. SetColor tints only what is enabled at the time it
 * runs, so images enabled afterwards keep their old color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CardFrankCreator : MonoBehaviour
{
    /// <summary>
    /// These are the layout transforms for each rank's pips. Only elements from index 4 onward are
    /// read, one per pip, so CARD_7 needs at least 11 entries.
    /// </summary>
    public Transform[] CARD_2;
    public Transform[] CARD_3;
    public Transform[] CARD_4;
    public Transform[] CARD_5;
    public Transform[] CARD_6;
    public Transform[] CARD_7;
    public Transform[] CARD_8;
    public Transform[] CARD_9;
    public Transform[] CARD_10;
    public Transform[] CARD_A;
    /// <summary>
    /// Rank images are indexed by value minus 2: a 2 maps to 0, a jack (11) to 9 and an ace (14) to
    /// 12.
    /// </summary>
    public Sprite[] numsBlack;
    public Sprite[] numsRed;
    /// <summary>
    /// Suit images come in the order clubs, diamonds, hearts, spades.
    /// </summary>
    public Sprite[] suits;
    /// <summary>
    /// Picture images come in groups of four per rank, jack then queen then king. Each group is
    /// ordered clubs, diamonds, hearts, spades.
    /// </summary>
    public Sprite[] persons;
    public Image[] numItemSprites;
    public Image[] suitBigSprites;
    public Image[] suitSmallSprites;
    public Image[] personSprites;

    public Image mainBkg;
    /// <summary>
    /// Element 0 is used for the back and element 1 for a face.
    /// </summary>
    public Sprite[] bkgSprites;

    string[] cards = new string[]
    {
    "3d", "2h", "3s", "10d", "2c", "Jd", "Ah"
    };
    private int step;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Disables every pip, rank image and the picture, and shows the back background. Sprites and
    /// colors stay on the disabled images for the next SetCard.
    /// </summary>
    public void SetBack()
    {
        for (int i = 0; i < suitBigSprites.Length; i++)
        {
            suitBigSprites[i].enabled = false;
        }
        for (int i = 0; i < suitSmallSprites.Length; i++)
        {
            suitSmallSprites[i].enabled = false;
        }
        for (int i = 0; i < numItemSprites.Length; i++)
        {
            numItemSprites[i].enabled = false;
        }
        personSprites[0].enabled = false;
        mainBkg.sprite = bkgSprites[0];
    }

    /// <summary>
    /// A three-character id such as "10d" takes its suit from the third character, and any other id
    /// from the second, so "Jd" gives suit d. The rank is what remains after removing the suit
    /// letter. An unrecognised rank makes Convert.ToInt32 throw, which CardView.SetSprite catches
    /// and logs.
    /// </summary>
    public void SetCard(string cardId)
    {
        string suit = cardId.Length == 3 ? cardId.Substring(2, 1) : cardId.Substring(1, 1);
        string num = cardId.Replace(suit, string.Empty);
        mainBkg.sprite = bkgSprites[1];

        switch (num)
        {
            case "A":
                // The ace is passed as 14 so that its rank image index is 12; FillNumCard then
                // draws it with a single pip.
                FillNumCard(14, suit);
                break;
            case "K":
                FillPersonCard(13, suit);
                break;
            case "Q":
                FillPersonCard(12, suit);
                break;
            case "J":
                FillPersonCard(11, suit);
                break;
            default:
                FillNumCard(Convert.ToInt32(num), suit);
                break;
        }
    }

    /// <summary>
    /// Picture cards show no central pips. Small suits and corner ranks are set as for number
    /// cards, then one picture is chosen.
    /// </summary>
    private void FillPersonCard(int num, string suit)
    {
        for (int i = 0; i < suitBigSprites.Length; i++)
        {
            suitBigSprites[i].enabled = false;
        }

        for (int i = 0; i < suitSmallSprites.Length; i++)
        {
            SetSuitSprite(suitSmallSprites[i], suit);
            suitSmallSprites[i].enabled = true;
        }

        for (int i = 0; i < numItemSprites.Length; i++)
        {
            SetNumSprite(numItemSprites[i], num, suit);
            numItemSprites[i].enabled = true;
        }

        int pIndex = 0;

        switch (num)
        {
            case 11:
                pIndex = 0;
                break;
            case 12:
                pIndex = 4;
                break;
            case 13:
                pIndex = 8;
                break;
        }

        // Adds the suit offset within the rank's group, so the queen of hearts gives 4 + 2 = 6. An
        // unknown suit adds nothing and falls back to the clubs picture.
        switch (suit)
        {
            case "c":
                pIndex += 0;
                break;
            case "d":
                pIndex += 1;
                break;
            case "h":
                pIndex += 2;
                break;
            case "s":
                pIndex += 3;
                break;

        }
        personSprites[0].sprite = persons[pIndex];
        personSprites[0].enabled = true;
    }

    /// <summary>
    /// Enables the first num big pip images and disables the rest. For a 7 of spades, pips 0 to 6
    /// take the spade sprite and positions CARD_7[4] to CARD_7[10].
    /// </summary>
    private void FillNumCard(int num, string suit)
    {
        personSprites[0].enabled = false;
        for (int i = 0; i < suitSmallSprites.Length; i++)
        {
            SetSuitSprite(suitSmallSprites[i], suit);
            suitSmallSprites[i].enabled = true;
        }

        for (int i = 0; i < numItemSprites.Length; i++)
        {
            SetNumSprite(numItemSprites[i], num, suit);
            numItemSprites[i].enabled = true;
        }

        // The rank image was already set from 14, so changing to 1 here only sets the pip count to
        // one and selects the CARD_A layout.
        if (num == 14)
        {
            num = 1;
        }

        for (int i = 0; i < suitBigSprites.Length; i++)
        {
            if (i < num)
            {
                SetSuitSprite(suitBigSprites[i], suit);
                SetCentralNumPosition(suitBigSprites[i], num, i);
                // Resets the image to the sprite's own size after the sprite change.
                suitBigSprites[i].SetNativeSize();
                suitBigSprites[i].enabled = true;
            }
            else
            {
                suitBigSprites[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Any suit letter other than c, d, h or s leaves the image's previous sprite in place.
    /// </summary>
    private void SetSuitSprite(Image img, string suit)
    {
        switch (suit)
        {
            case "c":
                img.sprite = suits[0];
                break;
            case "d":
                img.sprite = suits[1];
                break;
            case "h":
                img.sprite = suits[2];
                break;
            case "s":
                img.sprite = suits[3];
                break;
        }
    }

    private void SetNumSprite(Image img, int num, string suit)
    {
        switch (suit)
        {
            case "c":
            case "s":
                // Clubs and spades take the black set, hearts and diamonds the red set.
                img.sprite = numsBlack[num - 2];
                break;
            case "h":
            case "d":
                img.sprite = numsRed[num - 2];
                break;
        }
    }

    /// <summary>
    /// Copies position and rotation from the layout transform for this pip; the offset of 4 skips
    /// the leading elements of each layout array. A num outside 1 to 10 leaves the image where it
    /// was.
    /// </summary>
    private void SetCentralNumPosition(Image img, int num, int index)
    {
        switch (num)
        {
            case 2:
                img.transform.localPosition = CARD_2[4 + index].localPosition;
                img.transform.eulerAngles = CARD_2[4 + index].eulerAngles;
                break;
            case 3:
                img.transform.localPosition = CARD_3[4 + index].localPosition;
                img.transform.eulerAngles = CARD_3[4 + index].eulerAngles;
                break;
            case 4:
                img.transform.localPosition = CARD_4[4 + index].localPosition;
                img.transform.eulerAngles = CARD_4[4 + index].eulerAngles;
                break;
            case 5:
                img.transform.localPosition = CARD_5[4 + index].localPosition;
                img.transform.eulerAngles = CARD_5[4 + index].eulerAngles;
                break;
            case 6:
                img.transform.localPosition = CARD_6[4 + index].localPosition;
                img.transform.eulerAngles = CARD_6[4 + index].eulerAngles;
                break;
            case 7:
                img.transform.localPosition = CARD_7[4 + index].localPosition;
                img.transform.eulerAngles = CARD_7[4 + index].eulerAngles;
                break;
            case 8:
                img.transform.localPosition = CARD_8[4 + index].localPosition;
                img.transform.eulerAngles = CARD_8[4 + index].eulerAngles;
                break;
            case 9:
                img.transform.localPosition = CARD_9[4 + index].localPosition;
                img.transform.eulerAngles = CARD_9[4 + index].eulerAngles;
                break;
            case 10:
                img.transform.localPosition = CARD_10[4 + index].localPosition;
                img.transform.eulerAngles = CARD_10[4 + index].eulerAngles;
                break;
            case 1:
                img.transform.localPosition = CARD_A[4 + index].localPosition;
                img.transform.eulerAngles = CARD_A[4 + index].eulerAngles;
                break;
        }
    }

    void Testing()
    {
        StartCoroutine(Test());
    }

    IEnumerator Test()
    {
        SetCard(cards[step]);
        yield return new WaitForSeconds(2f);
        step++;
        if (step < cards.Length)
            Testing();
    }

    /// <summary>
    /// Big pips, small suits and rank images are tinted only while enabled, while the picture and
    /// background are always tinted. BookView passes white with alpha 0 or 1 to hide or show a
    /// whole card.
    /// </summary>
    public void SetColor(Color newColor)
    {
        for (int i = 0; i < suitBigSprites.Length; i++)
        {
            if (suitBigSprites[i].enabled)
            {
                suitBigSprites[i].color = newColor;
            }
        }

        for (int i = 0; i < suitSmallSprites.Length; i++)
        {
            if (suitSmallSprites[i].enabled)
            {
                suitSmallSprites[i].color = newColor;
            }
        }

        for (int i = 0; i < numItemSprites.Length; i++)
        {
            if (numItemSprites[i].enabled)
            {
                numItemSprites[i].color = newColor;
            }
        }
        personSprites[0].color = newColor;
        mainBkg.color = newColor;
    }
}
