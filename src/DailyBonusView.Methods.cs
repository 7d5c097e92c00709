/*
 * Drives the daily bonus panel through its sequence. Show resets the day row and texts and locks
 * both buttons. DoRowBonus blinks a day and then prints the friends bonus. DoTotalWin prints the
 * total after a delay and unlocks the buttons. Show, DoRowBonus and DoTotalWin each receive their
 * values wrapped in one object array as the first argument, and OnAnimationCompleted reports
 * "end_dailybonus_show" whatever the clip name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.logic;

public partial class DailyBonusView : GameComponentBase, IGameComponent
{
   

    public void Show(params object[] args)
    {
        args = args[0] as object[];

        rowBonusController.Refresh((int)args[0]);
        friendsBonus.text = string.Empty;
        totalWin.text = string.Empty;

        buySpin.interactable = false;
        closeDailyBonus.interactable = false;

        // With no saved value, the default of 1 turns the share toggle on.
        if (PlayerPrefs.GetInt("save_check_share", 1) == 1)
        {
            shareToggle.isOn = true;
        }
        else
        {
            shareToggle.isOn = false;
        }

        animation.Play("DailyBonusAnim_SHOW");
    }

    public void Hide(params object[] args)
    {
        animation.Play("DailyBonusAnim_HIDE");
        megaBonusAnimation.Play("GamePanelHide");
    }

    public void DoRowBonus(params object[] args)
    {
        args = args[0] as object[];

        rowBonusController.DayBlink((int)args[0]);

        // The inner array holds the day index, the friends bonus and a third value passed on as
        // cb.
        StartCoroutine(ShowResult((int)args[1],(int)args[2]));

    }

    public void DoTotalWin(params object[] args)
    {
        args = args[0] as object[];

        // The second value must be a boxed float, or the cast throws.
        StartCoroutine(ShowTotalWin((int)args[0],(float)args[1]));
    }

    public void OnAnimationCompleted(string nameAnim)
    {

        OnResult(this, new LogicEventArgs("end_dailybonus_show"));
        
    }

    IEnumerator ShowResult(int fb, int cb)
    {

        yield return new WaitForSeconds(1f);

        if (fb > 0)
        {
            friendsBonus.text = TextManager.GetString("FREINDS BONUS") + " " + fb;
        }
        else
        {
            friendsBonus.text = TextManager.GetString("NO FREINDS BONUS");
        }

        yield return new WaitForSeconds(0.5f);
        
    }

    IEnumerator ShowTotalWin(int tw,float tDelay)
    {
        yield return new WaitForSeconds(tDelay);

        totalWin.text = TextManager.GetString("TOTAL WIN") + " " + tw;
        totalWinAnim.Play("ScaleAnimation");
        megaBonusAnimation.Play("GamePanelShow");

        buySpin.interactable = true;
        closeDailyBonus.interactable = true;


    }
}
