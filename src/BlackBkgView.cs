/*
 * Shows a dimming background image while panels are open. Global show events enable it, hide
 * events disable it, and a click on it is reported as a logic event.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;

public class BlackBkgView : AssignerBase, IAssigner
{
    public Image bkgImage;
    /// <summary>
    /// Sent with every click and never changed here.
    /// </summary>
    string bkgType = "message";

    public BlackBkgView() { }

    public override void _Start()
    {
        base._Start();
        // The image stays hidden until a show event arrives.
        SetImageEnable(false);
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        // Events not listed leave the image as it is.
        switch (args.EventName)
        {
            case "on_show_scoreboard":
            case "on_show_game_over":
            case "on_show_player_profile":
            case "on_show_gifts_panel":
            case "on_show_game_menu_panel":
            case "on_show_system_message_panel":
            case "on_show_system_invite_panel":
            case "on_show_system_information_panel":
            case "on_show_offer":
                SetImageEnable(true);
                break;
            case "on_hide_scoreboard":
            // For game over, the background turns off at the end of the panel's hide, not at its
            // start.
            case "_end_hide_game_over":
            case "on_hide_player_profile":
            case "on_hide_game_menu_panel":
            case "on_hide_system_message_panel":
            case "on_hide_system_invite_panel":
            case "on_hide_system_information_panel":
            case "on_hide_offer":
                SetImageEnable(false);
                break;
        }
    }

    private void SetImageEnable(bool isEnable)
    {
        bkgImage.enabled = isEnable;
    }

    public void OnClick()
    {
        SendActiveLogic("btn_bkg_click", new object[] { bkgType });
    }
}
