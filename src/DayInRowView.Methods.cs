/*
 * Shows one day cell in the state given by args[0] and blinks its overlay when Do is called.
 */
using UnityEngine;
using System.Collections;

public partial class DayInRowView : GameComponentBase, IGameComponent
{

    public override void Show(params object[] args)
    {

        dayInfo.text = TextManager.GetString("DAY") + " " +  dayNum;
        int state = (int)args[0];

        // FAIL uses bkgSprites[0] and SUCCESS uses bkgSprites[1]; TARGET also uses bkgSprites[1]
        // but shows the overlay and keeps the current size. Any other value leaves the sprite
        // unchanged.
        switch (state)
        {
            case (int)DailyBonusData.DayState.FAIL:
                dayBkg.sprite = bkgSprites[0];
                dayBkg.SetNativeSize();
                dayOver.enabled = false;
                break;

            case (int)DailyBonusData.DayState.SUCCESS:
                dayBkg.sprite = bkgSprites[1];
                dayBkg.SetNativeSize();
                dayOver.enabled = false;
                break;

            case (int)DailyBonusData.DayState.TARGET:
                dayBkg.sprite = bkgSprites[1];
                dayOver.enabled = true;
                break;

        }


    }

    public override void Do(params object[] args)
    {
        countBlink = 5;
        StartCoroutine(Blink());
    }

    IEnumerator Blink()
    {
        // countBlink runs from 5 down to 0, six steps 0.1 s apart; even counts (4, 2, 0) show the
        // overlay, so it ends visible.
        while (countBlink >= 0)
        {
            bool isShow = false;

            if (countBlink % 2 == 0)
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
