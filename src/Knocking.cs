/*
 * Handles the end of a hand after a knock. It asks the spades controller to resolve the knock,
 * then takes queued knock results one per update, stores the scores, decides whether the game is
 * over and shows the scoreboard. Closing the scoreboard, by button or by a 15-unit countdown in
 * online games, sends a continue command unless the game is over. The end_hide_scoreboard event
 * that follows moves to GameOver or RestartGame, or rotates dealer and leader, clears the table
 * and starts Deal. isGameOver is set from each result and steers the later Photon, Btn and End
 * branches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.logic;
using ru.evrevex.spades.models;

/// <summary>
/// Knocking.
/// </summary>
public class Knocking : ru.evrevex.spades.SpadesUnityLogicAdvanced
{
    /// <summary>
    /// Set only in KnockResponseResult. It picks the scoreboard hide event, whether a continue
    /// command is sent and which logic follows the scoreboard, and it stops the SyncMultiplayer
    /// hand-over once the game has ended.
    /// </summary>
    bool isGameOver;
    /// <summary>
    /// Arms the auto-continue countdown, which runs only for unfinished online games.
    /// </summary>
    bool timerOn;
    /// <summary>
    /// Sums the values passed to OnUpdate while the countdown runs; it is reset to 0 on entry and
    /// when the countdown fires.
    /// </summary>
    float df = 0;


    //=========================================================================
    // Constructors
    //=========================================================================

    /// <summary>
    /// Constructor.
    /// </summary>
    public Knocking() : base()
    {
    }

    /// <summary>
    /// Raises the enter event.
    /// </summary>
    /// <param name="args"> Arguments.</param>
    public override void OnEnter(params object[] args)
    {
        // Resets per-entry state so a game-over flag or running countdown from a previous hand
        // does not carry over.
        Controller.LogicName = "Knocking";
        isGameOver = false;
        timerOn = false;
        df = 0;

        // Only an entry without arguments asks the spades controller to resolve the knock. An
        // entry with any argument skips this and only handles results already queued on the
        // controller.
        if(args.Length == 0){
            Controller.spadesController.Knock(Controller.logicContainers, Controller.round, Controller.game);
        }
    }

    /// <summary>
    /// Raises the update event.
    /// </summary>
    /// <param name="args">Arguments.</param>
    public override void OnUpdate(params object[] args){
        // One result is handled per update; further queued results wait for later updates.
        if(Controller.knockResponseQueue.Count > 0){
            KnockResponseResult(Controller.knockResponseQueue.Dequeue());
        }

        if(timerOn){
            // args[0] must be a float. Once the sum reaches 15 the continue button is pressed for
            // the player, e.g. after 60 updates of 0.25 each.
            df += (float)args[0];
            if(df >= 15){
                timerOn = false;
                df = 0;
                Btn("btn_continue_game");
            }
        }
    }

    /// <summary>
    /// Photon the specified args.
    /// </summary>
    /// <param name="args">Arguments.</param>
    public override void Photon(params object[] args){
        // Only photon_connected is handled. Its payload is a nested array whose first item is a
        // bool; false before game over hands control to SyncMultiplayer and passes this logic's
        // name.
        switch((string)args[0]){
            case "photon_connected":
                args = args[1] as object[];

                if (!(bool)args[0] && !isGameOver){
                    Controller.SetActiveLogic("SyncMultiplayer", Controller.LogicName);
                }
                break;
        }
    }

    /// <summary>
    /// Btn the specified args.
    /// </summary>
    /// <param name="args">Arguments.</param>
    public override void Btn(params object[] args){
        switch((string)args[0]){
            case "btn_continue_game":
                // Clears the stored knock result. Both branches hide the scoreboard but with
                // different events, and the end_hide_scoreboard reply is what drives End.
                Controller.lastKnockResponse = null;

                if(!isGameOver){
                    ParentAdvanced.DoGlobalEvent(this, "on_hide_scoreboard");
                }
                else{
                    ParentAdvanced.DoGlobalEvent(this, "on_hide_scoreboard_new");
                }

                // One continue command is recorded in requestCmdCollection and a second, separate
                // instance is queued for Photon; nothing is sent once the game is over.
                if(!isGameOver){
                    PlayerContinueRequestCmd cmd = new PlayerContinueRequestCmd(Controller);
                    Controller.requestCmdCollection.Add(new System.Object[]{cmd});



                    Controller.photonRequestQueue.Enqueue(new PlayerContinueRequestCmd(Controller));
                }

                break;
        }
    }

    public override void End(params object[] args)
    {
        switch((string)args[0]){
            case "end_hide_scoreboard":
                // After game over, online games go to GameOver and every other game type goes to
                // RestartGame with a key argument.
                if(isGameOver){
                    if(Controller.game.gameType == GameTypes.ONLINE){
                        Controller.SetActiveLogic("GameOver");
                    }
                    else{
                        Controller.SetActiveLogic("RestartGame", "key");
                    }
                }
                else{
                    // For the next hand the dealer rotates first, then the discard, deck, hand and
                    // stock views are reset and deadwood shows a placeholder before Deal starts.
                    SwitchDealerAndLeaderIndexes();

                    ParentAdvanced.DoGlobalEvent(this, "on_clear_discard");
                    ParentAdvanced.DoGlobalEvent(this, "on_refresh_deck");
                    ParentAdvanced.DoGlobalEvent(this, "on_refresh_hand");
                    ParentAdvanced.DoGlobalEvent(this, "on_fast_hide_stock");
                    
                    Controller.DoGlobalEvent(this, "on_set_player_deadwood", "??");

                    Controller.SetActiveLogic("Deal");
                }
                break;
                
            // Showing the winner only requests an interstitial and does not change the active
            // logic.
            case "end_show_winner":
                ParentAdvanced.DoGlobalEvent(this, "on_show_interstitial");
                break;
        }
    }

    /// <summary>
    /// Knocks the response result.
    /// </summary>
    /// <param name="result">Result.</param>
    private void KnockResponseResult(KnockResponse result){
        // The result is stored and saved before anything else; Btn clears it again when the
        // scoreboard closes.
        Controller.lastKnockResponse = result;
        Controller.SaveLastknockResponse();

        // Game scores are copied from the result as totals, not added to the old values, and
        // CheckIsGameOver reads them right after.
        Controller.game.player1_score = result.player1_game_score;
        Controller.game.player2_score = result.player2_game_score;

        DebugResults(result);

        isGameOver = CheckIsGameOver();

        if(isGameOver) {
            ParentAdvanced.DoGlobalEvent(this, "on_ingame_time_bonus_pause");
        }
        if(!isGameOver && Controller.game.gameType == GameTypes.ONLINE){
            timerOn = true;
        }
        
        // Statistics must run after isGameOver is set, because the won-game statistic depends on
        // it.
        SaveStatistics(result);

        string[] playersNames = {Controller.players[0].Name, Controller.players[1].Name};
        int[] playersLevels;
        // Single games pass four -1 levels. Other games read each player's LEVEL widget, which
        // must exist and be a LevelWidget.
        if(Controller.game.gameType == GameTypes.SINGLE){
            playersLevels = new int[]{-1, -1, -1, -1};
        }
        else{
            playersLevels = new int[]{
                ((LevelWidget)Controller.players[0].Widgets[WidgetTypes.LEVEL]).Level,
                ((LevelWidget)Controller.players[1].Widgets[WidgetTypes.LEVEL]).Level
            };
        }
        // Winner stays 0 while play continues. At game over player 1 wins only with a strictly
        // higher score, so 120 to 120 gives 2.
        int winner = 0;
        if(isGameOver){
            winner = Controller.game.player1_score > Controller.game.player2_score ? 1 : 2;
        }

        ParentAdvanced.DoGlobalEvent(this, "on_show_scoreboard", result,  winner, playersNames, playersLevels);
    }

    /// <summary>
    /// Switchs the dealer and leader indexes.
    /// </summary>
    private void SwitchDealerAndLeaderIndexes(){
        // Indexes run 1 and 2. Dealer 1 becomes 2 and leader becomes 1; dealer 2 becomes 1 and
        // leader becomes 2, so for these inputs the new leader is the old dealer.
        int oldDealerIndex = Controller.game.dealer;
        
        Controller.game.dealer = oldDealerIndex == 2 ? 1 : oldDealerIndex + 1;
        int newLeaderIndex = oldDealerIndex + 1 > 2 ? 1 : oldDealerIndex + 1;
        Controller.game.leader = newLeaderIndex == 2 ? 1 : newLeaderIndex + 1;
    }

    /// <summary>
    /// Checks the is game over.
    /// </summary>
    /// <returns><c>true</c>, if is game over was checked, <c>false</c> otherwise.</returns>
    private bool CheckIsGameOver(){
        Debug.Log(Controller.game.points);
        Debug.Log(Controller.game.player1_score >= Controller.game.points);
        Debug.Log(Controller.game.player2_score >= Controller.game.points);
        // Either player reaching the target ends the game, e.g. 100 with a target of 100. Single
        // games also clear the logic name here.
        if(Controller.game.player1_score >= Controller.game.points || Controller.game.player2_score >= Controller.game.points){
            if(Controller.game.gameType == GameTypes.SINGLE){
                Controller.LogicName = string.Empty;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Saves the statistics.
    /// </summary>
    /// <param name="result">Result.</param>
    private void SaveStatistics(KnockResponse result){
        // Local statistics are kept only for single games. A won game counts when player 2 has the
        // higher score, gin and knock count when knocker_id is 2, and undercut counts when
        // knocker_id is 1.
        if(Controller.game.gameType != GameTypes.SINGLE){
            return;
        }

        if(isGameOver && Controller.game.player1_score < Controller.game.player2_score){
            Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_game_won");
        }

        if (result.knock_type == "gin" && result.knocker_id == 2){
            Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_gin");
        }
        if (result.knock_type == "knock" && result.knocker_id == 2){
            Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_knock");
        }
        if (result.knock_type == "undercut" && result.knocker_id == 1){
            Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_undercut");
        }
    }

    /// <summary>
    /// Debugs the results.
    /// </summary>
    /// <param name="result">Result.</param>
    private void DebugResults(KnockResponse result){ 
        // Builds one log text with each player's melds as bracketed card ids, deadwood cards and
        // counts, layoff cards and round and game points. A null meld list shows as empty.
        Debug.Log("KnockResponseResult Knocker id: " + result.knocker_id + " result: " + result.knock_type);
        string Track = string.Empty;

        string melds = "";

        if(result.player1_melds != null){
            foreach(List<Card> pool in result.player1_melds){
                melds += "[" + string.Join(",", pool.Select(x => x.CardId).ToArray()) + "]";
            }
        }

        Track += "Player#1 Melds: " + melds + " Deadwood:" + string.Join(",", result.player1_deadwood_cards.ToArray()) + " (count= "+ result.player1_deadwood_count+")";

        melds = "";

        if(result.player2_melds != null){
            foreach(List<Card> pool in result.player2_melds){
                melds += "[" + string.Join(",", pool.Select(x => x.CardId).ToArray()) + "]";
            }
        }

        Track += "\nPlayer#2 Melds: " + melds + " Deadwood:" + string.Join(",", result.player2_deadwood_cards.ToArray()) + " (count= "+ result.player2_deadwood_count+")";

        Track += "\n\nLayoff cards: " + string.Join(", ", result.layoff_cards.ToArray());

        Track += "\n\nPlayer#1 Deadwood count = " + result.player1_deadwood_count + 
            " Round points = " + result.player1_round_points + 
            " Game score = " + result.player1_game_score;
        Track += "\nPlayer#2 Deadwood count = " + result.player2_deadwood_count + 
            " Round points = " + result.player2_round_points + 
            " Game score = " + result.player2_game_score;

        Debug.Log(Track);
    }
}
