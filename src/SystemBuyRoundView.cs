/*
 * A buy-round popup opened and closed by global logic events. Show stores the gift id and starts a
 * ten-second timer in Update that hides the panel if the user does nothing. Click either sends
 * mod_buy_round with the stored id or just closes. Texts are localized using each Text object's
 * name as the key.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class SystemBuyRoundView : AssignerBase, IAssigner
{
    public Animation animation;
    public Text[] textObjects;
    private float df = 0;
    private bool showing = false;
    private string giftId = string.Empty;

    public override void _Start()
    {
        base._Start();

        Localization();
    }

    void Update()
    {
        if (showing)
        {
            df += Time.deltaTime;
            // Hide clears showing, so the timeout hides the panel only once per show.
            if (df >= 10f)
            {
                Hide();
            }
        }
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_system_buy_round":
                Show((string)args.Args[0]);
                break;
            case "on_hide_system_buy_round":
                Hide();
                break;
            case "on_localization":
                Localization();
                break;
        }
    }

    private void Show(string _giftId)
    {
        // Resetting df gives each show its own full ten seconds.
        df = 0;
        showing = true;
        giftId = _giftId;
        animation.Play("GamePanelShow");
    }

    private void Hide()
    {
        showing = false;
        animation.Play("GamePanelHide");
    }

    private void Localization()
    {
        foreach (Text t in textObjects)
        {
            if (t != null)
            {
                string name = t.name;
                t.text = TextManager.GetString(name);
            }
        }
    }

    public void Click(string nameButton)
    {
        switch (nameButton)
        {
            case "buy_round":
                // With an empty id no purchase is sent, but the panel still closes.
                if (giftId.Length > 0)
                {
                    SendActiveLogic("mod_buy_round", new object[] { giftId });
                }
                Hide();
                break;
            case "close":
                Hide();
                break;
        }
    }
}
