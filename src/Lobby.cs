/*
 * Runs the main lobby. On entry it shows the lobby canvas or a page and refreshes player info from
 * widgets. While the profile singleton's isCreateNow flag is false it passes social profile and
 * deep link data to mods once, then posts an init request. Buttons route to other logics or run a
 * quit confirmation.
 */
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class Lobby : ru.evrevex.spades.SpadesUnityLogicAdvanced
{
    public override void OnEnter(params object[] args)
    {
        MainSettings.GA.LogScreen("Main lobby");
        // Returns screen sleep to the system setting.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        bool requestOn = true;
        Controller.MainGameMode = MainGameController.GameMode.Lobby;

        // Entry without arguments shows the lobby canvas. pause skips the init request, and any
        // other argument shows page 0.
        if(args.Length == 0){
            ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "lobby");
        }
        else{
            switch((string)args[0]){
                case "pause":
                    requestOn = false;
                    break;

                default:
                    ParentAdvanced.DoGlobalEvent(this, "on_show_page", 0);
                    break;
            }
        }
        // Coin count and level are sent as strings; both widgets must exist with the expected
        // types.
        ParentAdvanced.DoGlobalEvent(this, "on_refresh_lobby_player_info", 
            Controller.selfPlayer.Name, 
            ((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count + "", 
            ((LevelWidget)Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).Level + "", 
            Controller.selfPlayer.Avatar, 
            false);

        CheckRegistrationOnInitScene();

        if(requestOn){
            Request();
        }
    }

    public override void End(params object[] args)
    {
        switch((string)args[0]){
            case "end_canvas_activated":
                Debug.Log("LOBBY");
                // When the canvas reports it is active, page 0 is shown with the fast variant.
                ParentAdvanced.DoGlobalEvent(this, "on_show_page_fast", 0);
            break;
        }
    }

	public override void Btn(params object[] args)
	{
		switch ((string)args[0]) 
		{
			case "btn_show_page":
				args = args[1] as object[];
            // Page 0 is this lobby and has no case, so it is ignored.
            switch ((int)args[0])
            {
					case 1: 
						Controller.SetActiveLogic("Shop");
						break;
                    case 2: 
						Controller.SetActiveLogic("Leaderboard");
						break;
					case 3: 
						Controller.SetActiveLogic("Help");
						break;
                    case 4: 
						Controller.SetActiveLogic("Options");
						break;
				}
				break;

			case "btn_single_game":
				Controller.SetActiveLogic("SingleGameStart");
				break;
			case "btn_online_lobby":
				Controller.SetActiveLogic("Start");
				break;
			case "btn_game_with_friends":
                // Registers for push notifications before starting a game with friends.
                OneSignal.RegisterForPushNotifications();
				Controller.SetActiveLogic("Start", "GameWithFriends");
				break;
			case "btn_get_daily_bonus":
				Controller.SetActiveLogic("DailyBonus");
				break;
            case "btn_mail":
                Controller.SetActiveLogic("Mail");
                break;
            case "btn_friends":
                Controller.SetActiveLogic("Friends");
                break;
            case "btn_collections":
                Controller.SetActiveLogic("Collections");
                break;
            case "btn_escape_game":
                ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "escape_game", "system_message_header_6", "system_message_text_6");
                break;

            // Quit confirmation: yes hides the panel and quits the application, no only hides the
            // panel.
            case "btn_escape_game_yes":
                ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
                Application.Quit();
                break;

            case "btn_escape_game_no":
                ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
                break;
		}
	}
    
    private void Request(){
        System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
        
        // The init request carries identity, version, avatar, device, push id and deep-link
        // referral; acc_type and refer_type both send AuthType.
        parameters.Add("cmd", "init");
        parameters.Add("uid",Controller.DeviceId);
        parameters.Add("username",Controller.selfPlayer.Name);
        parameters.Add("version",Controller.Version);
        parameters.Add("acc_type", (int)Controller.AuthType);
        parameters.Add("acc_id", Controller.UserID);
        parameters.Add("avatar", Controller.selfPlayer.Avatar);
        parameters.Add("device",Controller.DeviceModel);
        parameters.Add("onesignal", PlayerPrefs.GetString("onesignal_userid", string.Empty));
        parameters.Add("refer_type", (int)Controller.AuthType);
        parameters.Add("refer_id", Controller.DeepLinkFriendId);

        // Region is ru for a Russian system language and en for any other.
        string region = Application.systemLanguage == SystemLanguage.Russian ? "ru" : "en";
        parameters.Add("region", region);

        ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "lobby_info", parameters, "POST");
    }

    private void CheckRegistrationOnInitScene()
    {
        Debug.Log("CheckRegistrationOnInitScene " + ProfileSingleton.Instance.isCreateNow);
        // Runs once per flag: isCreateNow is set after the mods receive the data, so re-entering
        // the lobby skips this step.
        if (!ProfileSingleton.Instance.isCreateNow)
        {
            Mod("mod_get_social_profile", new object[]{
                                    ProfileSingleton.Instance.id,
                                    ProfileSingleton.Instance.name,
                                    ProfileSingleton.Instance.avatar,
                                    ProfileSingleton.Instance.auth,
                                    ProfileSingleton.Instance.friends
                                   });
            Mod("mod_get_deep_link", new object[]{ProfileSingleton.Instance.link});
            ProfileSingleton.Instance.isCreateNow = true;
        }
    }
}
