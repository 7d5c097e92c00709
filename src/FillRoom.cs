/*
 * Waits in a multiplayer room until both players are present and ready, then starts the deal.
 * Server responses are taken one per frame from Controller.photonResponseQueue. A full room shows
 * the game-is-starting panel, whose end event sends the ready request, and started_game moves to
 * Deal. On a sync re-entry with two players the ready request is sent at once and the panel is
 * suppressed. A lost connection goes to SyncMultiplayer, and server errors leave the room.
 */
using ru.evrevex.plugins.common;
using UnityEngine;
using ru.evrevex.spades;

public class FillRoom : SpadesUnityLogicAdvanced {

  /// <summary>
  /// Set on a sync re-entry whose ready request is already sent, so room_full does not show the
  /// panel again; cleared when the room stops being full.
  /// </summary>
  bool afterReconnect;

  public override void OnEnter(params object[] args) {
    afterReconnect = false;
    Controller.LogicName = "FillRoom";
    if (Controller.tables.currentGame != null) {
      MainSettings.GA.LogScreen("Online " + Controller.tables.currentGame.Id);
    }
    // Keeps the device awake while waiting.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    Controller.MainGameMode = MainGameController.GameMode.Multiplayer;

    ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "WAITING...");
    if (args.Length > 0) {
      switch ((string)args[0]) {
        case "sync":
          if (PhotonNetwork.room.playerCount == 2) { afterReconnect = true; Controller.photonRequestQueue.Enqueue(new PlayerReadyRequestCmd(Controller)); }
          break;
        default: break;
      }
    }
  }

  public override void Photon(params object[] args) {
    string evName = (string)args[0];
    switch (evName) {
      case "photon_connected":
        // Connection events carry a nested array; a false flag hands over to SyncMultiplayer,
        // passing this logic's name.
        args = (object[])args[1];
        if(!(bool)args[0]){
          Controller.SetActiveLogic("SyncMultiplayer", Controller.LogicName);
        }
        break;
      case "photon_error_response":
        args = (object[])args[1];
        switch ((string)args[0]) {
          // Error code 190 leaves with the not_press_ready reason; every other code leaves with
          // key.
          case "190":
            Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
            Controller.SetActiveLogic("LeaveGame", "not_press_ready");
            break;
          default:
            Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
            Controller.SetActiveLogic("LeaveGame", "key");
            break;
        }
        break;
      default: break;
    }
  }

  public override void OnUpdate(params object[] args) {
    if (Controller.photonResponseQueue.Count > 0) {
      PhotonResponseResult(Controller.photonResponseQueue.Dequeue());
    }
  }

  private void PhotonResponseResult(ru.evrevex.spades.models.PhotonResponse result) {
    Debug.Log("PhotonResponseResult " + result.nameEvent);
    switch (result.nameEvent) {
      case "room_full":
        if ((bool)result.content[0]) {
          if (!afterReconnect) {
            ParentAdvanced.DoGlobalEvent(this, "on_show_game_is_starting", Controller.tables.currentGame.Prize, Controller.tables.currentGame.Bet.ToString(), Controller.tables.currentGame.Points + " PTS.");
          }
        } else {
          afterReconnect = false;
          ParentAdvanced.DoGlobalEvent(this, "on_hide_game_is_starting");
        }
        break;
      case "started_game":
        Controller.SetActiveLogic("Deal");
        break;
      default: break;
    }
  }

  public override void Btn(params object[] args) {
    string btnName = (string)args[0];
    switch (btnName) {
      case "btn_ready":
        break;
      default: break;
    }
  }

  public override void End(params object[] args) {
    string endName = (string)args[0];
    switch (endName) {
      case "end_game_is_starting":
        ParentAdvanced.DoGlobalEvent(this, "on_hide_game_is_starting");
        // Ready is sent only after the starting panel finishes.
        Controller.photonRequestQueue.Enqueue(new PlayerReadyRequestCmd(Controller));
        break;
      default: break;
    }
  }

  public override void OnExit(params object[] args) {
    ParentAdvanced.DoGlobalEvent(this, "on_hide_game_is_starting"); ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
  }
}
