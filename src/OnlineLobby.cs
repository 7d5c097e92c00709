/*
 * Runs the online lobby state of the main controller. OnEnter resets the local flags and asks the
 * UI to show the table list. When the UI reports it is shown, a Photon connect is queued, and once
 * the client reaches the master server a lobby join follows. After the join, OnUpdate polls lobby
 * info through the request queue, and the replies refresh the player's coins and each table's
 * counts. Pressing play checks coins against the table bet, then shows a loader whose completion
 * queues a room join; a failed join queues room creation, and a successful one hands control to
 * FillRoom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class OnlineLobby : SpadesUnityLogicAdvanced
{
    /// <summary>
    /// Seconds counted since the last poll or since a pause began. Both the polling branch and the
    /// pause branch of OnUpdate add to it.
    /// </summary>
    private float df = 0.0f;
    /// <summary>
    /// While true, OnUpdate queues a lobby-info request each time df reaches DELAY_TIME. It is set
    /// by a lobby join or when a pause ends. It is cleared while joining a table, before an ad or
    /// instant purchase, on a failed connection and on exit.
    /// </summary>
    private bool updating = false;
    /// <summary>
    /// Set by end_pause_timer. After 10 counted seconds OnUpdate clears it and turns polling back
    /// on.
    /// </summary>
    private bool pause = false;

    /// <summary>
    /// Phase of the Photon flow. EXIT marks a disconnect the lobby made itself while leaving, so
    /// the failed-connection branch in Photon does not queue a reconnect for it.
    /// </summary>
    private State onlineLobbyState;  

    /// <summary>
    /// Follows the end_show_player_profile and end_hide_player_profile events. While the profile is
    /// open, a background tap on a message leaves the system message panel shown.
    /// </summary>
    private bool showPlayerProfile = false;

    /// <summary>
    /// Seconds between lobby-info polls. It is 0 after a lobby join, so the first update with any
    /// delta queues a request at once and sets it to 10. Later requests follow each time the deltas
    /// add up to 10 s again.
    /// </summary>
    private float DELAY_TIME = 0f;

    /// <summary>
    /// 
    /// </summary>
    public override void OnEnter(params System.Object[] args){

        MainSettings.GA.LogScreen("Online lobby");

        // The device screen is kept from sleeping from here on.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Controller.MainGameMode = MainGameController.GameMode.OnlineLobby;

        df = 0.0f;
        updating = false;
        pause = false;
        showPlayerProfile = false;

        // The CONNECT phase begins only when the UI answers with end_online_lobby_show.
        onlineLobbyState = State.IDLE;

        MainSettings.cacheSliceIndex = 0;

        // The controller is handed to the listeners of on_photon_controller_init before any
        // connect request is queued.
        DoGlobalEvent("on_photon_controller_init", new object[]{Controller});

        // The table collection is created once and reused on later entries, so tables and their
        // leaderboards are kept between visits.
        if(Controller.tables == null){
            Controller.tables = new OnlineLobbyItemCollection();
        }

        // No table is selected until btn_play picks one.
        Controller.tables.currentGame = null;


        DoGlobalEvent("on_hide_pages_fast");
        // The shown event carries the table collection. The UI's completion returns as
        // end_online_lobby_show, which starts the connection.
        DoGlobalEvent("on_online_lobby_show", new object[]{Controller.tables});

    }

    /// <summary>
    /// 
    /// </summary>
    public override void Photon(params System.Object[] args){
        // Photon events carry their name in args[0] and a nested object array of data in args[1].
        switch((string)args[0]){
        case "photon_connected":
            args = (object[])args[1];
             
            // A successful connection goes through End as end_photon_connected.
            if((bool)args[0] == true){                
                End(new object[]{"end_photon_connected"});                
            }
            else{
                // A failed connection queues a reconnect and stops polling, unless the lobby is
                // exiting.
                if(onlineLobbyState != State.EXIT){
                    
                    updating = false;
                    onlineLobbyState = State.DISCONNECT;
                    Controller.photonRequestQueue.Enqueue(new ReconnectRequestCmd(Controller));
                }
            }
            break;
        case "photon_error_response":
            args = (object[])args[1];
            Debug.Log((string)args[0]);
            switch((string)args[0]){
            // Error code 5008 opens the same instant-buy message that btn_play shows when coins
            // are short.
            case "5008":
               DoGlobalEvent("on_show_system_message_panel", new object[]{"instant_buy", "system_message_header_3", "system_message_text_3"});
                break;
            }
            break;
        }
    }



    /// <summary>
    /// 
    /// </summary>
    public override void Btn(params System.Object[] args){
        Debug.Log((string)args[0]);
        switch((string)args[0]){
        case "btn_back_to_lobby":           
            // Back pressed while a room join is pending cancels the join by dropping the
            // connection and closing the loader. The player stays on this screen in state IDLE.
            if(onlineLobbyState == State.JOIN_ROOM){

                onlineLobbyState = State.IDLE;
                PhotonNetwork.Disconnect();

                DoGlobalEvent("on_hide_system_loader_panel");
                DoGlobalEvent("on_hide_lobby_blackbkg");
                break;
            }
            
            // EXIT is set before disconnecting, so the Photon handler does not answer this
            // disconnect with a reconnect.
            onlineLobbyState = State.EXIT;
            PhotonNetwork.Disconnect();

            Controller.SetActiveLogic("Lobby");
            break;
        case "btn_bkg_click":
            args = (object[])args[1];

            Debug.Log((string)args[0]);

            switch((string)args[0]){
            case "message":
                Debug.Log(showPlayerProfile);
                if(!showPlayerProfile){
                    DoGlobalEvent("on_hide_system_message_panel");
                }


                break;
            default:
                break;
            }
            break;
        case "btn_play":
            args = (object[])args[1];
            Debug.Log(((OnlineLobbyItem)args[0]).Id);
            // The coin balance must be at least the table bet. For example, 400 coins against a
            // 500 bet shows the instant-buy message and does not join.
            if(((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count < ((OnlineLobbyItem)args[0]).Bet){
                DoGlobalEvent("on_show_system_message_panel", new object[]{"instant_buy", "system_message_header_3", "system_message_text_3"});
            }
            else{
                // Polling stops while joining. Lobby-info replies that arrive with updating false
                // are dropped in End.
                df = 0.0f;
                updating = false;
                // The chosen table's bet and points are copied into the controller's game. The
                // room join and room creation requests read the bet from there.
                Controller.game.bet = ((OnlineLobbyItem)args[0]).Bet;
                Controller.game.points = ((OnlineLobbyItem)args[0]).Points;

                Controller.tables.currentGame = (OnlineLobbyItem)args[0];

                DoGlobalEvent("on_set_table", new object[]{((OnlineLobbyItem)args[0]).Id});
                DoGlobalEvent("on_show_lobby_blackbkg");
                // The room join itself is queued only when the loader reports
                // end_system_loader_show.
                DoGlobalEvent("on_show_system_loader_panel", new object[]{"JOINING..."});
            }
            break;
        case "btn_lb":
            args = (object[])args[1];
            // Asks the web API for the chosen table's leaderboard. The reply is handled by
            // Response and AnalysisData.
            Request(((OnlineLobbyItem)args[0]).Id);
            break;
        case "btn_shop":
            onlineLobbyState = State.EXIT;
            PhotonNetwork.Disconnect();

            Controller.SetActiveLogic("Shop", new System.Object[]{"OnlineLobby"});
            break;
        case "btn_watch_ads":
            // Polling is turned off before the video. Only a lobby join or the end of a pause
            // turns it on again.
            updating = false;
            DoGlobalEvent("on_hide_system_message_panel");
            DoGlobalEvent("on_show_unity_rewarded_video", "watch_ads");
            break;
        case "btn_instant_buy":
            updating = false;
            DoGlobalEvent("on_hide_system_message_panel");
            DoGlobalEvent("on_instant_buy");
            break;   
        case "btn_show_page":
            args = (object[])args[1];
            int index = (int)args[0];
            /* show shop */
            if(index == 1){
                onlineLobbyState = State.EXIT;
                PhotonNetwork.Disconnect();

                Controller.SetActiveLogic("Shop", new System.Object[]{"OnlineLobby"});
            }
            break;
        case "btn_offer_close":
            DoGlobalEvent("on_hide_offer");
            break;
        case "btn_offer_buy":
            DoGlobalEvent("on_hide_offer");
            // GetPurchase may return null, and then nothing is bought.
            System.Object[] objects = Controller.offers.GetPurchase();
            if(objects != null){
                DoGlobalEvent("on_offer_buy", objects);
            }
            break;
        }
    }


    /// <summary>
    /// 
    /// </summary>
    public override void OnUpdate(params System.Object[] args){
        if(updating){
            // args[0] is the frame's delta time in seconds.
            df += (float)args[0];
            if(df >= DELAY_TIME){
                DELAY_TIME = 10f;

                df = 0.0f;
                Controller.photonRequestQueue.Enqueue(new GetOnlineLobbyInfo(Controller));
            }
        }

        // When the pause ends, df is already at least 10 and is not reset, and DELAY_TIME is 10
        // once a poll has run. So the polling branch queues a request on the very next frame.
        if(pause){
            df += (float)args[0];

            if(df >= 10.0f){
                pause = false;
                updating = true;
            }
        }
    }


    /// <summary>
    /// 
    /// </summary>
    public override void End(params System.Object[] args){
        switch((string)args[0]){
        case "end_photon_connected":
            Debug.Log(">>> end_photon_connected "+PhotonNetwork.networkingPeer.State);
            // A lobby join is queued only when the peer is connected to the master server. In any
            // other client state nothing happens here.
            if(PhotonNetwork.networkingPeer.State == ClientState.ConnectedToMaster){
                Controller.photonRequestQueue.Enqueue(new JoinLobbyRequestCmd(Controller));
            }
            break;
        case "end_joined_lobby":
            df = 0.0f;
            // Setting DELAY_TIME to 0 makes the next OnUpdate queue the first lobby-info request
            // at once.
            DELAY_TIME = 0.0f;
            updating = true;
            onlineLobbyState = State.IDLE;
            DoGlobalEvent("on_hide_lobby_blackbkg");
            DoGlobalEvent("on_hide_system_loader_panel");
            break;
        case "end_joined_room":
            args = (object[])args[1];
            // args[0] of the room join reply tells whether a room was joined.
            if((bool)args[0] == true){

                Debug.Log("Room name "+PhotonNetwork.room.name+" Actor Id = "+PhotonNetwork.player.ID);

                // The dealer and leader seats come from MainSettings.IndexTranslator applied to
                // this client's Photon actor ID.
                Controller.game.dealer = MainSettings.IndexTranslator(1, PhotonNetwork.player.ID);
                Controller.game.leader = MainSettings.IndexTranslator(2, PhotonNetwork.player.ID);

                DoGlobalEvent("on_show_canvas", "game");
                DoGlobalEvent("on_hide_canvas", "lobby");
                DoGlobalEvent("on_hide_pages_fast");
                DoGlobalEvent("on_hide_lobby_blackbkg");
                DoGlobalEvent("on_hide_system_loader_panel");
                DoGlobalEvent("on_ingame_time_bonus_show");                
                DoGlobalEvent("on_default_gifts_show");

                // Queues and collections left from earlier play are emptied, so FillRoom starts
                // without stale responses or requests.
                Controller.dealResponseQueue.Clear();
                Controller.drawResponseQueue.Clear();
                Controller.discardResponseQueue.Clear();
                Controller.knockResponseQueue.Clear();
                Controller.achievements.Clear();
                Controller.photonResponseQueue.Clear();
                Controller.requestCmdCollection.Clear();

                Controller.SetActiveLogic("FillRoom");
            }
            else{
                // When no room could be joined, a room is created for the bet the player chose.
                Controller.photonRequestQueue.Enqueue(new CreateRoomRequestCmd(Controller, Controller.game.bet,0));
            }
            break;
        case "end_get_onlinelobby_info":
            args = (object[])args[1];
            // Failed replies are dropped, and so are replies that arrive after polling stopped.
            // Both go to the same log line.
            if((bool)args[0] == true && updating == true){
                // args[1] is the coin balance, args[3] the experience, and args[4] the table list
                // string.
                RefreshPlayerInfo((int)args[1], (int)args[2], (int)args[3]);
                RefreshLobbyItemInfo((string)args[4]);
            }
            else{
                Debug.Log("Error get online lobby info");
            }
            break;
        case "end_online_lobby_show":
            onlineLobbyState = State.CONNECT;
            // The connect starts only after the lobby UI has finished showing.
            Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(Controller));
            // GetOfferDetails returns null when there is no offer. Otherwise the server is told
            // the offer was shown and the panel opens.
            System.Object[] objects = Controller.offers.GetOfferDetails();
            if(objects != null){
                ShowOfferRequest();
                DoGlobalEvent("on_show_offer", objects);
            }
          break;
        case "end_system_loader_show":
            // JOIN_ROOM lets btn_back_to_lobby cancel this pending join.
            onlineLobbyState = State.JOIN_ROOM;
            Controller.photonRequestQueue.Enqueue(new JoinRoomRequestCmd(Controller, Controller.game.bet));
            break;
        case "end_shop_purchased":
            args = (object[])args[1];
            // args[0] is the item id, args[1] a JSON receipt string with Payload and TransactionID
            // fields, and args[2] the coins bought.
            JsonData receiptJSON = JsonMapper.ToObject((string)args[1]);
            Receipt receipt = new Receipt((string)args[0], (string)receiptJSON["Payload"], (string)receiptJSON["TransactionID"]);
            // The receipt is kept in Controller.receipts and saved before it is sent. Shop sends
            // all stored receipts again after it is entered.
            Controller.receipts.Add(receipt);
            Controller.SaveReceipts();
            SendReceiptRequest(receipt);

            // The balance rises locally at once. For example, 1200 coins plus 500 bought refreshes
            // the widget to 1700.
            int value = ((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count+(int)args[2];
            Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do(new System.Object[]{ "refresh", value});
             DoGlobalEvent("on_set_balance_effect", new System.Object[]{value.ToString()});
            break;
        case "end_pause_timer":
            // df restarts at 0 so the 10-second pause count in OnUpdate starts from now.
            df = 0.0f;
            pause = true;
            break;
        case "end_show_player_profile":
            Debug.Log("+++++++++");
            showPlayerProfile = true;
            break;
        case "end_hide_player_profile":
            Debug.Log("+++++++++ +++++++");
            showPlayerProfile = false;
            break;
        case "end_offer_timer":
            DoGlobalEvent("on_hide_offer");
            break;
        }
    }

    /// <summary>
    /// Parses a comma-separated list of tables, each written as
    /// id:bet:players:currentVictories:requiredVictories. For example, "t1:500:3:2:5" sets table t1
    /// to 3 players and 2 of 5 victories. Entries in Controller.tables are updated in place. A
    /// non-numeric field makes int.Parse throw.
    /// </summary>
    private void RefreshLobbyItemInfo(string info){
        Debug.Log(info);
        string[] keys = info.Split(',');
        for(int i = 0;i < keys.Length;i++){
            string[] data = keys[i].Split(':');
            string id = data[0];
            int bet = int.Parse(data[1]);
            int players = int.Parse(data[2]);
            int curVictories = int.Parse(data[3]);
            int reqVictories = int.Parse(data[4]);

            OnlineLobbyItem currentItem = Controller.tables.GetItem(id);
            currentItem.PlayersCount = players;
            currentItem.CurrentVictories = curVictories;
            currentItem.RequiredVictories = reqVictories;
        }
    }

    /// <summary>
    /// Refreshes the coin and level widgets from the server values. It then reads the coin count
    /// and level back from those widgets and sends them, with name and avatar, to the lobby header
    /// as strings.
    /// </summary>
    private void RefreshPlayerInfo(int balance1, int balance2, int exp){
        Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do(new System.Object[]{ "refresh", balance1});

        Controller.selfPlayer.Widgets[WidgetTypes.LEVEL].Do(new System.Object[]{ "refresh", exp});

        DoGlobalEvent("on_refresh_lobby_player_info", new object[]{Controller.selfPlayer.Name, ((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count.ToString(), ((LevelWidget)Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).Level.ToString(), Controller.selfPlayer.Avatar, false});
    }

    /// <summary>
    /// 
    /// </summary>
    public override void OnExit(params System.Object[] args){        
        // Stops polling and hides every panel this logic may have opened, whichever logic comes
        // next.
        updating = false;
        df = 0.0f;
        DoGlobalEvent("on_hide_system_message_panel");
        DoGlobalEvent("on_hide_lobby_blackbkg");
        DoGlobalEvent("on_hide_system_loader_panel");
        DoGlobalEvent("on_hide_offer");
        DoGlobalEvent("on_online_lobby_hide");        
    }

    /// <summary>
    /// Of these phases, only JOIN_ROOM and EXIT are tested: by the back button and by the
    /// failed-connection branch.
    /// </summary>
    private enum State{
        IDLE,
        CONNECT,
        JOIN_ROOM,
        DISCONNECT,
        EXIT
    }

    /// <summary>
    /// Sends a POST to the web API's leaderboard_around request for one table id, sent as ring,
    /// with this device's id. The reply comes back through Response.
    /// </summary>
    private void Request(string ring){
        Dictionary<string, System.Object> data = new Dictionary<string,System.Object>();
        data.Add("cmd", "rings");  
        data.Add("ring", ring);      
        data.Add("uid", Controller.DeviceId);

        DoGlobalEvent("on_afapi_request", "leaderboard_around", data, "POST");
    }

    private void ShowOfferRequest(){
        Dictionary<string, System.Object> data = new Dictionary<string,System.Object>();
        data.Add("cmd", "show_offer");       
        data.Add("uid", Controller.DeviceId);

        DoGlobalEvent("on_afapi_request", "show_offer", data, "POST");
    }

    /// <summary>
    /// Only successful JSON-RPC replies are processed. Both kinds of error are just logged.
    /// </summary>
    public override void Response(params System.Object[] args){
        switch((string)args[0]){
            case "response_jsonrpc_error":
                Debug.Log("response_jsonrpc_error");
                break;
            case "response_jsonrpc_rpcerror":
                Debug.Log("response_jsonrpc_rpcerror");
                break;
            case "response_jsonrpc":
                Debug.Log("response_jsonrpc");
                AnalysisData((JsonData)args[1]);
                break;
        }
    }



    /// <summary>
    /// For an OK rings reply, the named table's top and friends leaderboards are emptied and
    /// refilled from the top and scores arrays. The UI is then told to redraw that table. Any other
    /// cmd or status is ignored.
    /// </summary>
    private void AnalysisData(JsonData data){
        switch((string)data["cmd"]){
        case "rings":
            switch((string)data["status"]){
            case "OK":
                Debug.Log(" +++ ");
                OnlineLobbyItem item = Controller.tables.GetItem((string)data["ring"]);
                item.TopLeaderboardCollection.Clear();
                item.FriendsLeaderboardCollection.Clear();
                
                JsonData topCollection = data["top"];
                for(int i = 0;i < topCollection.Count; i++){
                    item.TopLeaderboardCollection.Add(new LeaderboardItemModel((int)topCollection[i]["id"], (int)topCollection[i]["rank"], (int)topCollection[i]["score"], (string)topCollection[i]["username"], (string)topCollection[i]["avatar"], (int)topCollection[i]["exp"], false));
                }

                JsonData friendsCollection = data["scores"];
                for(int i = 0;i < friendsCollection.Count; i++){
                    item.FriendsLeaderboardCollection.Add(new LeaderboardItemModel((int)friendsCollection[i]["id"], (int)friendsCollection[i]["rank"], (int)friendsCollection[i]["score"], (string)friendsCollection[i]["username"], (string)friendsCollection[i]["avatar"], (int)friendsCollection[i]["exp"], false));
                }

                DoGlobalEvent("on_online_lobby_refresh", (string)data["ring"]);
                break;
            }
            break;
        }
    }

    /// <summary>
    /// Sends one purchase receipt to the web API with the store field set to gp. The payload string
    /// is parsed into JSON so it is sent nested as an object.
    /// </summary>
    private void SendReceiptRequest(Receipt r){
        string skuProductId = r.ItemId;
        Dictionary<string, System.Object> data = new Dictionary<string,System.Object>();

        string receipt = r.Payload;
        data.Add("uid", Controller.DeviceId);
        data.Add("game", Controller.nameGame);
        data.Add("transactionId",r.TransactionId);

        data.Add("store", "gp");

        JsonData js = JsonMapper.ToObject(receipt);
        data.Add("receipt", js);

        Debug.Log("SHOP SEND RECEIPT");
        DoGlobalEvent("on_afapi_request", "send_receipt", data, "POST");
    }
}
