/*
 * Ends a game and chooses where to go next. On entry, not_press_ready only shows a message. Any
 * other entry hides the game views, saves a single game, shows an interstitial if the game had
 * started, and moves to Lobby or Start. The two online buttons run the same steps before going to
 * Start or JoinOrCreate.
 */
using UnityEngine;
using ru.evrevex.spades.models;

/// <summary>
/// Leave game.
/// </summary>
public class LeaveGame : ru.evrevex.spades.SpadesUnityLogicAdvanced
{
    //=========================================================================
	// Framework
    //=========================================================================

    /// <summary>
    /// Raises the enter event.
    /// </summary>
    /// <param name="args">Arguments.</param>
    public override void OnEnter(params object[] args)
	{
		Mod("mod_hide_player_profile");

        ParentAdvanced.DoGlobalEvent(this, "on_hide_gifts");

		string reason = string.Empty;
		if (args.Length > 0)
			reason = (string)args[0];

        // not_press_ready only shows the system message and stays here. The game views remain
        // until a button is pressed.
        if (reason == "not_press_ready")
        {
            ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "not_press_ready", "system_message_header_5", "system_message_text_5");
        }
        else
        {
            Hide();
            
            Save();

			Ads();
            
            // With no argument the game canvas is hidden and the lobby opens. Any other reason
            // shows the lobby canvas and goes to Start.
            if(args.Length == 0){
				Exit();
                Controller.SetActiveLogic("Lobby");
            }
            else {
				ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "lobby");
				Exit();
				Controller.SetActiveLogic("Start");
            }
        }
	}

    public override void Btn(params object[] args)
    {
        switch((string)args[0]){
            case "btn_leave_online":

                Hide();

                Save();

                Ads();

                ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "lobby");

                Exit();

                Controller.SetActiveLogic("Start");

                break;

            // A new online game keeps the game canvas shown and goes straight to JoinOrCreate.
            case "btn_new_game_online":

                Hide();

                Save();

                Ads();

                Controller.SetActiveLogic("JoinOrCreate");

                break;
        }
    }

    public override void Photon(params object[] args)
    {
        Debug.Log("Leave game >>>> >>>> >>>> " + (string)args[0]);
    }

    //=========================================================================
    // Actions
    //=========================================================================

    private void Hide(){
        // Empties the gifts widget, zeroes score info, shows a deadwood placeholder and resets
        // table views and open panels.
        Controller.selfPlayer.Widgets[WidgetTypes.MY_GIFTS].Do("clean");

        ParentAdvanced.DoGlobalEvent(this, "on_refresh_score_info", 0, 0);

        Controller.DoGlobalEvent(this, "on_set_player_deadwood", "??");

        ParentAdvanced.DoGlobalEvent(this, "on_clear_discard");
        ParentAdvanced.DoGlobalEvent(this, "on_refresh_deck");
        ParentAdvanced.DoGlobalEvent(this, "on_refresh_hand");
        ParentAdvanced.DoGlobalEvent(this, "on_fast_hide_stock");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_score_round");

        ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_game_menu_panel");
    }
    
    private void Ads(){
        // An interstitial is requested only when the game has started.
        if(Controller.game.isStarted){
            ParentAdvanced.DoGlobalEvent(this, "on_show_interstitial");
        }
    }
    
    private void Save(){
        // Only single games are saved.
        if(Controller.game.gameType == GameTypes.SINGLE){
            Controller.SaveSingleGame();
        }
    }
    
    private void Exit(){
		ParentAdvanced.DoGlobalEvent(this, "on_hide_canvas", "game");
    }
}
