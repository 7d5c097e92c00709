/*
 * Shows the leaderboard page and switches between boards. Top buttons pick overall (0) or friends
 * (1); bottom buttons pick weekly (0), monthly (1) or lifetime (2). Each switch saves the previous
 * button indexes, highlights the new ones and posts a leaderboard request. The jsonrpc reply
 * either rebuilds the controller's top and scores lists and shows them, or on ERR restores the
 * saved buttons. refreshViews blocks further switches for a short time after each successful load,
 * timed in OnUpdate.
 */
using UnityEngine;
using System.Collections.Generic;
using ru.evrevex.spades;

public class Leaderboard : ru.evrevex.spades.SpadesUnityLogicAdvanced
{
	/// <summary>
	/// Current top and bottom button indexes. The old pair keeps the values from before the last
	/// click so an ERR reply can roll back.
	/// </summary>
	private int currentTopIndexButton;
	private int currentBottomIndexBottom;

	private int oldTopIndexButton;
	private int oldBottomIndexButtom;

	/// <summary>
	/// refreshViews gates button handling: it becomes false after data loads and true again once
	/// the summed update values exceed 1.
	/// </summary>
	float df;
	bool refreshViews;

	public override void OnEnter(params object[] args){
		// Shows the cached boards from LoadLeaderboard at once with overall and lifetime selected;
		// no request is sent on entry.
		Controller.MainGameMode = MainGameController.GameMode.Leaderboard;
		Controller.LoadLeaderboard();
		ParentAdvanced.DoGlobalEvent(this, "on_show_page", 2);
		refreshViews = true;
		df = 0;
		currentTopIndexButton = 0;
		currentBottomIndexBottom = 2;
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "top", 0);
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 2);
		ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_leaders_init", Controller.topLeaderboard);
		ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_scores_init", Controller.scoresLeaderboard);
    }

    public override void OnUpdate(params object[] args)
    {
        // Counts only while locked. Updates of 0.4 unlock on the third one, because 1.2 > 1.
        if (!refreshViews)
        {
			df += (float)args[0];
			if(df > 1){
				df = 0;
				refreshViews = true;
			}
		}
    }

	public override void Btn(params object[] args)
	{
        Debug.Log((string)args[0]);
		switch ((string)args[0]) 
		{
			// Page indexes map to other logics. Index 2 is this page and has no case, so it is
			// ignored.
			case "btn_show_page":
				args = args[1] as object[];
            switch ((int)args[0])
            {
					case 0: Controller.SetActiveLogic("Lobby", "key");
						break;
					case 1: Controller.SetActiveLogic("Shop", "Leaderboard");
						break;
					case 3: Controller.SetActiveLogic("Help");
						break;
					case 4: Controller.SetActiveLogic("Options");
						break;
				}
				break;

			case "btn_main_leaderboard":
				// Clicks are ignored while the views are locked after a recent load.
				if(!refreshViews){
					return;
				}
				oldTopIndexButton = currentTopIndexButton;
				currentTopIndexButton = 0;
				oldBottomIndexButtom = currentBottomIndexBottom;
				currentBottomIndexBottom = 2;
				
				ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "top", 0);
				ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 2);

				RequestLeaderboard("around");

				break;

			case "btn_friends_leaderboard":
				if(!refreshViews){
					return;
				}
				oldTopIndexButton = currentTopIndexButton;
				currentTopIndexButton = 1;
				oldBottomIndexButtom = currentBottomIndexBottom;
				currentBottomIndexBottom = 2;

				ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "top", 1);
				ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 2);

				// Friends sends the around command with friends set to 1 and forces the bottom row
				// back to lifetime.
				RequestLeaderboard("around", 1);

				break;

			case "btn_week_leaderboard":
				if(!refreshViews){
					return;
				}
				// Period buttons keep the top selection and change only the bottom row; old values
				// are still saved for rollback.
				oldTopIndexButton = currentTopIndexButton;
				oldBottomIndexButtom = currentBottomIndexBottom;
				currentBottomIndexBottom = 0;

				ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 0);

				RequestLeaderboard("weekly");

				break;

			case "btn_month_leaderboard":
				if(!refreshViews){
					return;
				}
				oldTopIndexButton = currentTopIndexButton;
				oldBottomIndexButtom = currentBottomIndexBottom;
				currentBottomIndexBottom = 1;

				ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 1);

				RequestLeaderboard("monthly");

				break;

			case "btn_lifetime_leaderboard":
				if(!refreshViews){
					return;
				}
				oldTopIndexButton = currentTopIndexButton;
				oldBottomIndexButtom = currentBottomIndexBottom;
				// Lifetime sends around with friends 0, the same request as the main button, even
				// when friends is selected on top.
				currentBottomIndexBottom = 2;

				ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 2);

				RequestLeaderboard("around");

				break;
		}
	}

	public override void Response(params object[] args)
	{
		switch((string)args[0]) 
		{
			case "response_jsonrpc_error":
				Debug.Log("response_jsonrpc_error");
				break;
			case "response_jsonrpc_rpcerror":
				Debug.Log("response_jsonrpc_rpcerror");
				break;
			// Errors are only logged, so the buttons stay as clicked. A success is parsed here
			// first and then passed to the base class.
			case "response_jsonrpc":
				Debug.Log("response_jsonrpc");
				AnalysisData((LitJson.JsonData)args[1]);
				base.Response("response_jsonrpc", args[1]);
				break;
		}
	}

	private void AnalysisData(LitJson.JsonData data){
		switch((string)data["cmd"]){
			case "around":
			case "monthly":
			case "weekly":
				// Only OK and ERR are handled; other commands or statuses do nothing.
				switch((string)data["status"]){
					case "OK":
						ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_leaders_hide");
						ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_scores_hide");
						// Both lists are emptied before rebuilding, so a reply replaces the board
						// instead of merging into it.
						Controller.topLeaderboard.Clear();
						Controller.scoresLeaderboard.Clear();

						Debug.Log(Controller.topLeaderboard.Count);
						Debug.Log(Controller.scoresLeaderboard.Count);

						string selfName = (string)data["player"]["username"];
						// An entry is marked as the player's own when its rank equals the player's
						// rank in the reply.
						int selfRank = (int)data["player"]["rank"];

						LitJson.JsonData topData = data["top"];
						for(int i=0; i<topData.Count; i++){
							Controller.topLeaderboard.Add(new LeaderboardItemModel(
								(int)topData[i]["id"],
								(int)topData[i]["rank"],
								(int)topData[i]["score"],
								(string)topData[i]["username"],
								(string)topData[i]["avatar"],
								(int)topData[i]["exp"],
								(int)topData[i]["rank"] == selfRank ? true : false
								));
						}

						LitJson.JsonData scoreData = data["scores"];
						for(int i=0; i<scoreData.Count; i++){
                            // Score rows whose rank already appears in the top list are skipped,
                            // so each rank is shown once.
                            if(!Controller.topLeaderboard.ContaiansByPlace((int)scoreData[i]["rank"]))
                            {
                                Controller.scoresLeaderboard.Add(new LeaderboardItemModel(
                                (int)scoreData[i]["id"],
                                (int)scoreData[i]["rank"],
                                (int)scoreData[i]["score"],
                                (string)scoreData[i]["username"],
                                (string)scoreData[i]["avatar"],
                                (int)scoreData[i]["exp"],
                                (int)scoreData[i]["rank"] == selfRank ? true : false
                                ));
                            }
						}

						// Only around replies are cached. These cover the main, friends and
						// lifetime views.
						if((string)data["cmd"] == "around"){
							Controller.SaveLeaderboard();
						}

						// Locks the buttons and restarts the unlock countdown.
						df = 0;
						refreshViews = false;
						ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_leaders_show");
						ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_scores_show");
					break;
					case "ERR":
						// Restores the buttons from before the click and leaves the lists as they
						// were.
						currentTopIndexButton = oldTopIndexButton;
						currentBottomIndexBottom = oldBottomIndexButtom;

						ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "top",  currentTopIndexButton);
						ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom",  currentBottomIndexBottom);
						break;
				}
				break;
		}
	}

	public override void OnExit(params object[] args)
	{
        ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_leaders_hide");
        ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_scores_hide");
    }

    //=========================================================================
    // Requests
    //=========================================================================
    
    private void RequestLeaderboard(string cmd, int friends = 0){
        // Every board goes to the same leaderboard_around endpoint; cmd, device id and the friends
        // flag select the data.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("cmd", cmd);
        parameters.Add("uid",Controller.DeviceId);
		parameters.Add("friends",friends);
        
        ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "leaderboard_around", parameters, "POST");
    }
}
