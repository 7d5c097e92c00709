/*
 * Shows the friends screen and drives a connection chain through end events. The loader finishing
 * sends a main connect request, the connection joins the lobby, and joining the lobby imports the
 * social friends. The friends response is parsed as JSON into the FriendsCollection shared with
 * the UI. Removals send a server command and drop the item locally. On exit the list is saved to
 * the controller before the collection is emptied and Photon is disconnected.
 */
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.plugins.common;
using ru.evrevex.spades.models;
using ru.evrevex.spades.callbacks;
using System.Collections.Generic;

public class Friends : SpadesUnityLogicAdvanced {
  /// <summary>
  /// Created fresh on each entry and handed to the UI in on_init_friends, so later Add and Remove
  /// calls act on the displayed list.
  /// </summary>
  private FriendsCollection friends;
  
  public override void OnEnter(params object[] args) {
    Controller.MainGameMode = MainGameController.GameMode.Friends;
    friends = new FriendsCollection();
    ParentAdvanced.DoGlobalEvent(this, "on_init_friends", friends, "friends", Controller.gameOptions.sound);
    ParentAdvanced.DoGlobalEvent(this, "on_show_lobby_blackbkg");
    ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "CONNECTING...");
    ParentAdvanced.DoGlobalEvent(this, "on_photon_controller_init", Controller);
  }

  public override void Btn(params object[] args) {
    string btnName = (string)args[0];
    switch (btnName) {
      case "btn_friends_action":
        args = (object[])args[1];
        string eventName = (string)args[0];
        IMFGModel model = (IMFGModel)args[1];
        // Friend items send code 0 and blacklist items code 2; items of other types get no server
        // command but are still removed locally.
        if (eventName == "remove") {
          switch (model.Type) {
            case MFGTypes.FRIENDLIST_ITEM:
              Controller.photonRequestQueue.Enqueue(new FriendsRemoveCmd(Controller, model.Id, 0));
              break;
            case MFGTypes.BLACKLIST_ITEM:
              Controller.photonRequestQueue.Enqueue(new FriendsRemoveCmd(Controller, model.Id, 2));
              break;
          }
          friends.Remove(model); 
        } 
        break;
      case "btn_mail_escape":
        Controller.SetActiveLogic("Lobby");
        break;
      case "btn_bkg_click":
        args = (object[])args[1];
        // A click on the loader background abandons connecting and returns to the Lobby.
        if ((string)args[0] == "loader") { Controller.SetActiveLogic("Lobby"); }
        break;
      case "btn_mail_add_friends": ParentAdvanced.DoGlobalEvent(this, "on_fb_app_invite"); 
        break;
      default: break;
    }
  }

  public override void End(params object[] args) {
    string endName = (string)args[0];
    switch (endName) {
      case "end_photon_connected":
        Controller.photonRequestQueue.Enqueue(new JoinLobbyRequestCmd(Controller));
        break;
      case "end_joined_lobby":
        Controller.photonRequestQueue.Enqueue(new ImportFriendsCmd(Controller, (int)Controller.AuthType, Controller.friendsFromSocial.ToArray()));
        break;
      case "end_server_disconnect": break;
      case "end_get_friends":
        args = (object[])args[1];
        // args[0] reports success and args[1] holds the JSON text; after the list is shown, the
        // new-friends flag is reset on the server.
        if ((bool)args[0]) {
          Debug.Log("END GET MAIL" + (string)args[1]);
          ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
          ParentAdvanced.DoGlobalEvent(this, "on_show_friends");
          ShowFriends((string)args[1]);
          this.Controller.photonRequestQueue.Enqueue(new ResetNewFriendsCmd(Controller));
        } else { Debug.LogError("GET FRIENDS FAILED!"); }
        break;
      case "end_system_loader_show":
        Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(Controller));
        break;
      default: break;
    }
  }

  private void ShowFriends(string response){
    LitJson.JsonData res = LitJson.JsonMapper.ToObject(response);
    friends.Add(res);
    friends.RefreshFriends();
  }

  private void ClearCollection(){
    // The info must be read before RemoveAll, which empties the collection it comes from.
    Controller.friendsInfo = friends.GetFriendsInfo();
    Controller.SaveFriendsInfo();
    friends.RemoveAll();
  }

  public override void OnExit(params object[] args) {
    ClearCollection();
    PhotonNetwork.Disconnect();
    ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
    ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
    ParentAdvanced.DoGlobalEvent(this, "on_hide_friends");
  }
}
