/*
 * Panel where the player picks a numeric bid. Global logic events show it (with a countdown when
 * online), hide it or relocalize its title. Button presses and timer expiry go back to the logic
 * through SendActiveLogic, and _Start hooks the timer and sets the title.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class SelectCountBidView : AssignerBase, IAssigner
{
    public GameObject spacing;
    public TimerDigitsView timer;
    public Animation animation;
    public Text title;
    public override void _Start()
    {
        base._Start();
        timer.OnTimerIsOver += Timer_OnTimerIsOver;
        Localization();
    }

    private void Timer_OnTimerIsOver(object[] args)
    {
        // The payload names the panel, so the logic knows which choice timed out.
        SendActiveLogic(new object[] { "end_timer_is_over", new object[] { "count_bid" } });
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_count_bid_panel":
                // Args[0] must be a boxed float and Args[1] a bool; any other boxed type throws
                // InvalidCastException.
                Show((float)args.Args[0], (bool)args.Args[1]);
                break;
            case "on_hide_count_bid_panel":
                Hide();
                break;
            case "on_localization":
                Localization();
                break;
        }
    }

    #region SHOW SCROREBOARD OFFLINE? ONLINE

    void Show(float timeCount, bool isOnline)
    {
        // Offline there is no countdown and the spacing object takes its place; online the timer
        // runs for timeCount.
        if (!isOnline)
        {
            timer.SetActiveTimer(false);
            spacing.SetActive(true);
        }
        else
        {
            timer.TimerOn(timeCount);
            spacing.SetActive(false);
        }
        animation.Play("GamePanelShow");
    }

    void Hide()
    {
        timer.TimerOff();
        animation.Play("GamePanelHide");
    }
    #endregion

    #region BUTTONS EVENT

    public void OnClick(string name)
    {
        // Sends the text after the first underscore of the button name, so "bid_5" sends "5"; a
        // name without an underscore throws IndexOutOfRangeException.
        SendActiveLogic(new object[] { "btn_bid", new object[] { name.Split('_')[1] } });
    }

    #endregion

    public void OnAnimationTrigger(string name)
    {

        switch (name)
        {
            case "show":
                break;
            case "hide":
                break;
        }
    }
    #region
    void Localization()
    {
        title.text = TextManager.GetString("SELECT YOUR BID");
    }
    #endregion
}
