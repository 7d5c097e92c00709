/*
 * Starts a new single-player game. It replaces the controller's game with a new one, drops the
 * hands and creates a new spades controller. It then clears the response queues, resets the table
 * UI, counts a played game in local statistics and switches to Deal.
 */
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.controllers;
using ru.evrevex.spades.models;
using ru.evrevex.spades.library.bots;


public class RestartGame : SpadesUnityLogicAdvanced
{

	/// <summary>
	/// 
	/// </summary>
	public override void OnEnter(params System.Object[] args){

        // Dealer seat 1 and leader seat 2 are set for every restart, and the target points come
        // from the options.
        Controller.game = new Game
        {
            id = System.Guid.NewGuid(),
            gameType = GameTypes.SINGLE,
            isStarted = true,
            roundNumber = -1,
            points = Controller.gameOptions.GetPoints(),
            dealer = 1,
            leader = 2,

            player1_score = 0,
            player2_score = 0
        };

        Controller.hands = null;

        Controller.spadesController = new SpadesController(Controller);

        Controller.dealResponseQueue.Clear();
        Controller.drawResponseQueue.Clear();
        Controller.discardResponseQueue.Clear();
        Controller.knockResponseQueue.Clear();

        Controller.photonResponseQueue.Clear();

        DoGlobalEvent("on_refresh_score_info", 0, 0);
        // The player's deadwood display is set to "??" until it is worked out again.
        Controller.DoGlobalEvent(this, "on_set_player_deadwood", "??");
        DoGlobalEvent("on_clear_discard");
        DoGlobalEvent("on_refresh_deck");
		DoGlobalEvent("on_refresh_hand");
        DoGlobalEvent("on_fast_hide_stock");
        DoGlobalEvent("on_hide_game_menu_panel");
        Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do(new System.Object[]{ "refresh_local", "statistics_game_played"});

        // An interstitial is shown only when no arguments are passed, so callers can restart
        // without one by passing any argument.
        if(args.Length == 0){
        	DoGlobalEvent("on_show_interstitial");
        }

        Controller.SetActiveLogic("Deal");
	}
}
