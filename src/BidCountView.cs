/*
 * Shows a player's bid text with colour effects. RefreshBid sets the text and chooses a mode:
 * either a blinking shadow run by the BidBlink coroutine, or a ready or default colour that is
 * remembered in saveColor. SetColor overrides the colour for a while, and its "last" case restores
 * the remembered one. Only the bidding mode raises OnRefreshed, after its blink ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ru.evrevex.spades;
using System.Collections.Generic;

public class BidCountView : MonoBehaviour
{
    public Text bidInfo;
    public Animation bidAnim;
    public Color[] bidColor;
    public Color[] effectColor;
    public Color[] readyColor;

    public GameObject spacing;
    public Image readyCheck;

    /// <summary>
    /// Shared countdown for BidBlink. A new blink resets it, so overlapping blinks decrement the
    /// same value.
    /// </summary>
    int countBlink = 5;
    public event MainGameController.DChanged OnRefreshed;
    Color saveColor;

    void Start()
    {
        saveColor = readyColor[0];
        OnRefreshed += delegate (object[] a) { };
    }

    public void SetColor(string c)
    {
        switch (c)
        {
            case "black":
                bidInfo.color = Color.black;
                // The ready check follows a black override only while it is shown, and "last"
                // returns it to white.
                if (readyCheck.IsActive())
                {
                    readyCheck.color = Color.black;
                }
                break;
            case "green_original_alpha":
                bidInfo.color = readyColor[0];
                break;
            case "green_low_alpha":
                bidInfo.color = readyColor[1];
                break;
            case "last":
                bidInfo.color = saveColor;
                if (readyCheck.IsActive())
                {
                    readyCheck.color = Color.white;
                }
                break;
            default:
                bidInfo.color = bidColor[0];
                break;
        }
    }

    public void RefreshBid(string text, string typeEffect)
    {
        bidInfo.text = text;
        switch (typeEffect)
        {
            case "bidding":
                SetBidEffect_Bidding(bidInfo);
                break;
            case "playing":
                SetBidEffect_Playing(bidInfo);
                break;
            case "ready_on":
                readyCheck.gameObject.SetActive(true);
                bidInfo.color = readyColor[0];
                // saveColor records each mode's colour so that SetColor("last") can return to it
                // after an override.
                saveColor = readyColor[0];
                break;
            case "ready_off":
                readyCheck.gameObject.SetActive(false);
                bidInfo.color = readyColor[1];
                saveColor = readyColor[1];
                break;
            default:
                readyCheck.gameObject.SetActive(false);
                bidInfo.color = bidColor[0];
                saveColor = bidColor[0];
                break;
        }
    }

    private void SetBidEffect_Bidding(Text bidInfo)
    {
        // Starting at 5, BidBlink runs six 0.1 s steps and then waits 0.5 s, so OnRefreshed fires
        // about 1.1 s later.
        countBlink = 5;
        bidInfo.color = bidColor[1];
        bidAnim.Play("BidCount_ScaleAnim");

        StartCoroutine(BidBlink(delegate ()
        {
            OnRefreshed(null);
        }));
    }

    private void SetBidEffect_Playing(Text bidInfo)
    {
        // A start of 3 gives four steps, beginning on the odd shadow colour, with no notification
        // at the end.
        countBlink = 3;
        bidInfo.color = bidColor[1];
        StartCoroutine(BidBlink(delegate () { }));
    }

    private IEnumerator BidBlink(System.Action callback = null)
    {
        while (countBlink >= 0)
        {
            bool isShow = false;
            // Even counts use effectColor[0] and odd counts use effectColor[1], so the shadow
            // alternates each step.
            if (countBlink % 2 == 0)
                isShow = true;

            if (isShow)
                bidInfo.GetComponent<Shadow>().effectColor = effectColor[0];
            else
                bidInfo.GetComponent<Shadow>().effectColor = effectColor[1];

            countBlink--;
            yield return new WaitForSeconds(0.1f);

            // After the final step the text returns to the default bid colour before the callback
            // runs.
            if (countBlink < 0)
            {
                bidInfo.color = bidColor[0];

                yield return new WaitForSeconds(0.5f);

                if (callback != null)
                    callback();
            }
        }
    }
}
