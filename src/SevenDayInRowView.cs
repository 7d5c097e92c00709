/*
 * One day tile of a seven-day streak reward. Show writes the localized day label and hides the
 * dayOver overlay. Do plays the scale and big blick animations, starts the small blick 0.3 s later
 * and flashes the overlay through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SevenDayInRowView : GameComponentBase, IGameComponent
{
    public Animation animation;
    public Animation blickBigAnim;
    public Animation blickSmallAnim;
    public Image dayOver;
    public int dayNum;
    public Text dayInfo;

    /// <summary>
    /// Blink counter; Do resets it to 5 so each Do runs a full flash.
    /// </summary>
    int countBlink = 5;

    public override void Show(params object[] args)
    {
        dayInfo.text = TextManager.GetString("DAY") + " " + dayNum;
        dayOver.enabled = false;
    }

    public override void Do(params object[] args)
    {
        countBlink = 5;
        StartCoroutine(Blink());
        animation.Play("ScaleAnimation");
        blickBigAnim.Play("BlickScaleAnim");
        StartCoroutine(ShowSmallBlick());
    }

    IEnumerator ShowSmallBlick()
    {
        yield return new WaitForSeconds(0.3f);
        blickSmallAnim.Play("BlickScaleAnim");
    }

    IEnumerator Blink()
    {
        // Runs for 5 down to 0, six steps 0.1 s apart, with even values visible: off, on, off, on,
        // off, on, so the overlay ends shown.
        while(countBlink >= 0)
        {
            bool isShow = false;
            // проверка на четность
            if(countBlink % 2 == 0)
            {
                isShow = true;
            }

            if (isShow)
            {
                dayOver.enabled = true;
            }
            else
            {
                dayOver.enabled = false;
            }
            countBlink--;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
