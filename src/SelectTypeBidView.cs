/*
 * Panel where the player picks the bid type. It shows, hides and relocalizes on global logic
 * events, with a countdown only when online. Timer expiry and button presses are sent back to the
 * logic through SendActiveLogic. _Start hooks the timer and localizes the labels.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class SelectTypeBidView : AssignerBase, IAssigner
{
    public GameObject spacing;
    public TimerDigitsView timer;
    public Animation animation;
    public Text[] textObjects;

    public override void _Start()
    {
        base._Start();
        timer.OnTimerIsOver += Timer_OnTimerIsOver;
        Localization();
    }

    private void Timer_OnTimerIsOver(object[] args)
    {
        // The payload names this panel, so the logic knows the type choice timed out.
        SendActiveLogic(new object[] { "end_timer_is_over", new object[] { "type_bid" } });
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_type_bid_panel":
                // Args[0] must be a boxed float and Args[1] a bool, or the unboxing throws.
                Show((float)args.Args[0], (bool)args.Args[1]);
                break;
            case "on_hide_type_bid_panel":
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
        // Offline hides the timer and shows the spacing object; online starts the countdown for
        // timeCount.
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
    /// <param name="name">[suit : blind : nil]</param>
    public void OnClick(string name)
    {
        // The event name comes from the button argument, so "blind" becomes "btn_blind", sent with
        // an empty LogicEventArgs.
        SendActiveLogic(new object[] { "btn_" + name, new LogicEventArgs() });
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
        foreach (var item in textObjects)
        {
            if(item != null)
            {
                // Each Text's GameObject name is its localization key; null slots in the array are
                // skipped.
                string key = item.name;
                item.text = TextManager.GetString(key);
            }
           
        }
    }
    #endregion
}
