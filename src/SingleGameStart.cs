/*
 * Sets up a single-player game against one computer opponent and hands control to either the
 * dealing logic or the resume logic. OnEnter builds a fresh Game and empty response queues on the
 * shared Controller, seats the local player and an AIPlayer, then fires UI events, including deck
 * generation. When end_deck_generate reaches End, a saved game leads to the resume prompt, whose
 * answers arrive through Btn; otherwise play goes straight to Deal. OnExit marks the game started
 * and swaps the lobby canvas for the game canvas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ru.evrevex.spades;
using ru.evrevex.spades.controllers;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;
using UnityEngine;

public class SingleGameStart : SpadesUnityLogicAdvanced
{
    public override void OnEnter(params object[] args)
    {
        Debug.Log("saved_logic_name = " + Controller.LogicName);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Each entry replaces the game with a new id. roundNumber -1 means no round has been dealt
        // yet, and dealer 1 with leader 2 fixes the seats for the opening deal.
        Controller.game = new Game
        {
            id = Guid.NewGuid(),
            gameType = GameTypes.SINGLE,
            isStarted = false,
            bet = 0,
            roundNumber = -1,
            points = Controller.gameOptions.GetPoints(),
            dealer = 1,
            leader = 2,
            player1_score = 0,
            player2_score = 0
        };

        // The queues are recreated so that nothing left over from an earlier game, online or
        // single, is replayed into this one.
        Controller.spadesController = new SpadesController(Controller);
        Controller.dealResponseQueue = new Queue<DealResponse>();
        Controller.drawResponseQueue = new Queue<DrawResponse>();
        Controller.discardResponseQueue = new Queue<DiscardResponse>();
        Controller.knockResponseQueue = new Queue<KnockResponse>();

        Controller.achievements = new Queue<IAchievementItem>();

        Controller.photonResponseQueue = new Queue<PhotonResponse>();

        // Order matters: index 0 is the local player and index 1 the AI, which the panel refresh
        // below reads back as players[1].
        Controller.players = new List<IPlayer>();
        Controller.players.Add(Controller.selfPlayer);
        Controller.players.Add(new AIPlayer(TextManager.GetString("COMPUTER") + " 1", "default_ai", AIPlayer.AITypes.NORMAL));

        ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 0, Controller.players[1].Name, "ai");
        ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 1, Controller.selfPlayer.Name, "self");
        Controller.DoGlobalEvent(this, "on_set_player_deadwood", "??");
        ParentAdvanced.DoGlobalEvent(this, "on_deck_generate");
        // The moves that Draw, Discard and Knocking queue for Photon are drained (and, out of a
        // room, dropped) as they come, instead of piling up ahead of a later online game.
        ParentAdvanced.DoGlobalEvent(this, "on_photon_controller_init", Controller);
        // The last argument is false here, because gameType was set to SINGLE a few lines above.
        ParentAdvanced.DoGlobalEvent(this, "on_refresh_timer", -1, 15f, 0f, Controller.game.gameType == GameTypes.ONLINE ? true : false);
        ParentAdvanced.DoGlobalEvent(this, "on_ingame_time_bonus_hide");
        ParentAdvanced.DoGlobalEvent(this, "on_default_gifts_hide");
        ParentAdvanced.DoGlobalEvent(this, "on_set_ai_avatars");
        ParentAdvanced.DoGlobalEvent(this, "on_show_options", "sound", Controller.gameOptions.sound);
        ParentAdvanced.DoGlobalEvent(this, "on_show_options", "music", Controller.gameOptions.music);
        ParentAdvanced.DoGlobalEvent(this, "on_show_options", "vibration", Controller.gameOptions.vibration);
    }

    public override void Btn(params object[] args)
    {
        switch ((string)args[0])
        {
            //main
            case "btn_new_game_single":
                {
                    // Counts a played game in the local statistics before dealing; continuing a
                    // saved game does not add to that count.
                    Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_game_played");
                    Controller.SetActiveLogic("Deal");
                    break;
                }
            case "btn_continue_single":
                {
                    Controller.SetActiveLogic("Continue");
                    break;
                }
        }
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            case "end_deck_generate":
                {
                    // A saved logic name and a saved game (written only on pause, quit and leave)
                    // mean an earlier game can be resumed, so the player is asked first, through
                    // the system message panel. Its buttons come back through Btn. Otherwise the
                    // game deals straight away.
                    if (Controller.LogicName.Length > 0 && Controller.LoadSingleGame_GAME() != null)
                    {
                        ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "start_single_game", "system_message_header_1", "system_message_text_1");
                    }
                    else
                    {
                        MainSettings.GA.LogScreen("Singleplayer");
                        Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_game_played");
                        Controller.SetActiveLogic("Deal");
                    }
                    break;
                }
        }
    }

    public override void OnExit(params object[] args)
    {
        // Records single mode and flags the game as started. It then closes any system message
        // left by the resume prompt and shows the game table in place of the lobby.
        Controller.MainGameMode = MainGameController.GameMode.Single;
        Controller.game.isStarted = true;
        ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
        ParentAdvanced.DoGlobalEvent(this, "on_set_table", "default");
        ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "game");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_canvas", "lobby");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_pages_fast");
    }
}
