/*
 * Runs the options page. On entry it sets the mode, shows page 4 and sends every stored setting
 * and the saved language to the UI. Page buttons switch to other logics, and changed settings go
 * to gameOptions. A language choice is saved in PlayerPrefs, loaded into TextManager and announced
 * with on_localization.
 */
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;


public class Options : SpadesUnityLogicAdvanced
{

	/// <summary>
	/// 
	/// </summary>
	public override void OnEnter(params System.Object[] args){
		Controller.MainGameMode = MainGameController.GameMode.Options;

		DoGlobalEvent("on_show_page", 4);
		DoGlobalEvent("on_show_options", "sound", Controller.gameOptions.sound);
		DoGlobalEvent("on_show_options", "music", Controller.gameOptions.music);
		DoGlobalEvent("on_show_options", "vibration", Controller.gameOptions.vibration);
		DoGlobalEvent("on_show_options", "notification", Controller.gameOptions.notification);
		DoGlobalEvent("on_show_options", "ai", Controller.gameOptions.singleGameAI);
		DoGlobalEvent("on_show_options", "points", Controller.gameOptions.singleGamePoints);
		DoGlobalEvent("on_show_options", "knock&gin", Controller.gameOptions.singleGameKnockAndGin);
		// The language is an empty string when none has been saved yet.
		DoGlobalEvent("on_show_options", "language", PlayerPrefs.GetString("save_language", string.Empty));
	}

	/// <summary>
	/// 
	/// </summary>
	public override void Btn(params System.Object[] args){
		Debug.Log((string)args[0]);

		switch((string)args[0]){
		case "btn_show_page":
			args = (object[])args[1];

			// Page 4 is this page and has no case. Unknown indexes do nothing.
			switch((int)args[0]){
			case 0:
				Controller.SetActiveLogic("Lobby", new System.Object[]{"key"});
				break;
			case 1:
				Controller.SetActiveLogic("Shop", new System.Object[]{"Options"});
				break;
			case 2:
				Controller.SetActiveLogic("Leaderboard");
				break;
			case 3:
				Controller.SetActiveLogic("Help");
				break;
			}
			break;
		}
	}

	/// <summary>
	/// 
	/// </summary>
	public override void End(params System.Object[] args){
		switch((string)args[0]){
		case "end_changed_options":
			args = (object[])args[1];
			// The changed option's payload is passed to gameOptions as it arrived.
			Controller.gameOptions.SetOption(args);
			break;
		case "end_set_language":
			args = (object[])args[1];
			Debug.Log((string)args[0]);
			
			// The chosen name is saved before loading, even if it is not one of the listed
			// languages.
			PlayerPrefs.SetString("save_language", (string)args[0]);
			
			// Any name other than the four listed loads English, and the saved value stays as it
			// was chosen.
			switch((string)args[0]){
			case "russian":
				TextManager.LoadLanguage("russian");
				break;
			case "spanish":
				TextManager.LoadLanguage("spanish");
				break;
			case "portuguese":
				TextManager.LoadLanguage("portuguese");
				break;
			case "french":
				TextManager.LoadLanguage("french");
				break;
			default:
				TextManager.LoadLanguage("english");
				break;
			}
			DoGlobalEvent("on_localization");
			break;
		}
	}
}
