/*
 * Responds to two global logic events by starting a countdown and playing the ready button's show
 * or hide animation. It forwards clicks to the active logic as "btn_" plus the clicked name. The
 * label is localized in _Start.
 */
using UnityEngine;
using ru.evrevex.logic;
using UnityEngine.UI;

public class ReadyButtonView : AssignerBase, IAssigner
{
    public TimerDigitsView timer;
    public Animation animation;
    public Text readyButtonText;

    public override void _Start()
    {
        base._Start();
        readyButtonText.text = TextManager.GetString("READY") + "!";
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // The first event argument must be a boxed float, because unboxing an int here throws.
            case "on_show_ready_button_panel": Show((float)args.Args[0]); break;
            case "on_hide_ready_button_panel": Hide(); break;

        }
    }

    private void Show(float timeCount)
    {
        timer.TimerOn(timeCount, true);
        animation.Play("ReadyButtonAnimation_SHOW");
    }

    private void Hide()
    {
        animation.Play("ReadyButtonAnimation_HIDE");
    }

    public void OnClick(string name)
    {
        SendActiveLogic("btn_" + name, new LogicEventArgs());
    }

    public void OnAnimationTrigger(string name)
    {
        switch (name)
        {
            case "show": break;
            case "hide": break;
        }
    }
}
