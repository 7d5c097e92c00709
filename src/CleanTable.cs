/*
 * Resets the table on entry: it hides the profile and gifts, zeroes the shown scores, sets
 * deadwood to "??", clears the discard, deck, hand and stock views and closes the overlay panels.
 * It then saves a single-player game or leaves an online room, and switches to the Start logic
 * with "Invitation".
 */
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class CleanTable : SpadesUnityLogicAdvanced
{
    public override void OnEnter(params object[] args)
    {
		Mod("mod_hide_player_profile");

		ParentAdvanced.DoGlobalEvent(this,"on_hide_gifts");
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
		
		if (Controller.game.gameType == GameTypes.SINGLE)
		{
			Controller.SaveSingleGame();
		}

		if(Controller.game.gameType == GameTypes.ONLINE)
		{
			// The leave request is only queued, and the switch to Start happens at once without
			// waiting for the room to be left.
			Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));	
            Controller.SetActiveLogic("Start", "Invitation");
		}
		else
		{
            Controller.SetActiveLogic("Start", "Invitation");
		}
    }
   
    public override void Photon(params object[] args)
    {
        UnityEngine.Debug.Log((string)args[0]);
    }

    public override void End(params object[] args)
    {
        UnityEngine.Debug.Log((string)args[0]);
    }
}
