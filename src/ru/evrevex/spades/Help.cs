/*
 * Help page logic. On entry it sets the game mode to Help, creates a HelpCollection, hands it to
 * the view and shows the main rules under tab 0. The buttons switch between main rules (0) and
 * game currency (1), refreshing the tab before filling it, or move to other screens; OnExit
 * empties the collection.
 */
using ru.evrevex.spades.models;
using UnityEngine;


namespace ru.evrevex.spades
{
	public class Help : SpadesUnityLogicAdvanced
	{

		HelpCollection collections;


		public override void OnEnter (params object[] args)
		{
			Controller.MainGameMode = MainGameController.GameMode.Help;
			collections = new HelpCollection ();
			ParentAdvanced.DoGlobalEvent (this, "on_init_help", collections);

			ParentAdvanced.DoGlobalEvent (this, "on_show_page", 3);

			ParentAdvanced.DoGlobalEvent (this, "on_refresh_help", 0);
			ParentAdvanced.DoGlobalEvent (this, "on_show_help", collections.AddMainRules(),0);
		}

		public override void Btn (params object[] args)
		{
			Debug.Log ((string)args [0]);
			switch ((string)args [0]) 
			{
			case "btn_show_page":
				args = (object[])args [1];
				// The page index picks the next screen: 0 Lobby, 1 Shop with "Help" passed along,
				// 2 Leaderboard, 4 Options; any other index does nothing.
				switch ((int)args [0]) {
				case 0:
					Controller.SetActiveLogic ("Lobby", "key");
					break;

				case 1:
					Controller.SetActiveLogic ("Shop", new string[] { "Help" });
					break;

				case 2:
					Controller.SetActiveLogic ("Leaderboard");
					break;
				case 4:
					Controller.SetActiveLogic ("Options");
					break;
				}
				break;


			case "btn_main_rules":
				ParentAdvanced.DoGlobalEvent (this, "on_refresh_help",0);
				ParentAdvanced.DoGlobalEvent (this, "on_show_help", collections.AddMainRules(),0);
				break;

			case "btn_game_currency":
				ParentAdvanced.DoGlobalEvent (this, "on_refresh_help",1);
				ParentAdvanced.DoGlobalEvent (this, "on_show_help", collections.AddGameCurrency(),1);
				break;

			case "btn_tips_and_tricks":
				break;

			}
		}

		public override void OnExit (params object[] args)
		{
			collections.RemoveAll ();
			ParentAdvanced.DoGlobalEvent (this, "on_hide_help");
		}
	}
}
