/*
 * Shows the game-over screen with level progress and the current table's victory ring, then plays
 * queued achievements one at a time. isUpdateOn gates the achievement queue. It opens after the
 * screen finishes or after an optional interstitial, and each finished achievement reopens it
 * while more remain; then the bottom buttons are enabled. Play again restarts with the same bet
 * and points through JoinOrCreate, and leaving sends a leave request and goes to LeaveGame.
 */
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using ru.evrevex.spades.callbacks;
using ru.evrevex.spades.controllers;

public class GameOver : SpadesUnityLogicAdvanced {

  bool isUpdateOn;
  /// <summary>
  /// Set when OnEnter gets any argument; the interstitial is then shown once before achievements
  /// start.
  /// </summary>
  bool showAds = false;

  public override void OnEnter(params object[] args) {
    this.isUpdateOn = false;
    showAds = args.Length > 0;
    Controller.game.isStarted = false;
    Controller.requestCmdCollection.Clear();
    // The XP bar is built from the widget's OldLevel and OldPoints, converted into progress within
    // that level and the XP the level needs.
    LevelWidget lw = Controller.selfPlayer.Widgets[WidgetTypes.LEVEL] as LevelWidget;
    
    int lvl = lw.OldLevel;
    int cur = MyXpController.Instance.CurXpByLvl(lvl, lw.OldPoints);
    int need = MyXpController.Instance.GetNeedXp(lvl);

    ParentAdvanced.DoGlobalEvent(this, "on_set_game_over_current_value", "level", cur, need, lvl);
    ParentAdvanced.DoGlobalEvent(this, "on_set_game_over_current_value", "ring_" + Controller.tables.currentGame.Id, Controller.tables.currentGame.CurrentVictories, Controller.tables.currentGame.RequiredVictories, -1);
    ParentAdvanced.DoGlobalEvent(this, "on_show_game_over");
  }

  public override void OnUpdate(params object[] args) {
    // One achievement per frame; the gate stays closed until end_show_achievement.
    if (this.isUpdateOn && Controller.achievements.Count > 0) {
      this.isUpdateOn = false;
      AchievementsResponseResult(Controller.achievements.Dequeue());
    }
  }

  private void AchievementsResponseResult(IAchievementItem result) {
    ParentAdvanced.DoGlobalEvent(this, "on_show_achievement", result);
  }

  public override void Btn(params object[] args) {
    string btnName = (string)args[0];
    switch (btnName) {
      case "btn_play_again":
        // With achievements still queued, the first press shows all of them at once instead of
        // restarting; a later press with an empty queue restarts.
        if (Controller.achievements.Count > 0) {
          while (Controller.achievements.Count > 0) {
            AchievementsResponseResult(Controller.achievements.Dequeue());
          }
        } else {
          Debug.Log("GAME PLAY AGAIN " + PhotonNetwork.inRoom);
          GameRestart(PhotonNetwork.inRoom);
        }
        break;
      case "btn_leave_game":
        Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
        Controller.SetActiveLogic("LeaveGame", "key");
        break;
      case "btn_share":
        ParentAdvanced.DoGlobalEvent(this, "on_fb_app_feed");
        break;
      default: break;
    }
  }

  public override void Photon(params object[] args) {
    Debug.Log((string)args[0]);
  }

  public override void End(params object[] args) {
    switch((string)args[0]){
      case "end_show_game_over":
        if (showAds) {
          showAds = false;
          ParentAdvanced.DoGlobalEvent(this, "on_show_interstitial");
        } else { isUpdateOn = true; }
        break;
      case "end_show_achievement":
        Debug.Log("end_show_achievement " + Controller.achievements.Count);
        if (Controller.achievements.Count > 0) {
          isUpdateOn = true;
        } else { ParentAdvanced.DoGlobalEvent(this, "on_bottom_view_enable_buttons"); }
        break;
      case "end_interstitial_showed":
      case "end_interstitial_not_loaded":
        isUpdateOn = true;
        break;
      case "end_set_current_win":
        args = (object[])args[1];
        Controller.tables.currentGame.CurrentVictories = (int)args[0];
        // Reaching the required count starts a new ring needing one more win, so 3 of 3 becomes 0
        // of 4.
        if(Controller.tables.currentGame.CurrentVictories == Controller.tables.currentGame.RequiredVictories){
          Controller.tables.currentGame.CurrentVictories = 0;
          Controller.tables.currentGame.RequiredVictories += 1;
        }
        break;
      default: break;
    }
  }

  private void GameRestart(bool inRoom) {
    // Bet and points carry over into a new online Game with dealer 1 and leader 2; a new
    // SpadesController and cleared response queues keep old results out of the new game.
    int bet = Controller.game.bet, points = Controller.game.points;
    Controller.game = new Game {
      id = System.Guid.NewGuid(),
      gameType = GameTypes.ONLINE,
      isStarted = false, roundNumber = -1,
      bet = bet, points = points,
      dealer = 1, leader = 2,
      player1_score = 0, player2_score = 0
    };
    Controller.spadesController = new ru.evrevex.spades.controllers.SpadesController(Controller);
    Controller.dealResponseQueue.Clear(); Controller.drawResponseQueue.Clear(); Controller.discardResponseQueue.Clear(); Controller.knockResponseQueue.Clear();
    Controller.photonResponseQueue.Clear();
    ParentAdvanced.DoGlobalEvent(this, "on_hide_score_round");
    ParentAdvanced.DoGlobalEvent(this, "on_clear_discard"); ParentAdvanced.DoGlobalEvent(this, "on_refresh_deck");
    ParentAdvanced.DoGlobalEvent(this, "on_refresh_hand"); ParentAdvanced.DoGlobalEvent(this, "on_fast_hide_stock");
    ParentAdvanced.DoGlobalEvent(this, "on_refresh_score_info", 0, 0);
    Controller.DoGlobalEvent(this, "on_set_player_deadwood", "??");

    Controller.SetActiveLogic("JoinOrCreate");
  }

  public override void OnExit(params object[] args) {
    ParentAdvanced.DoGlobalEvent(this, "on_hide_game_over");
  }
}
