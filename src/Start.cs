/*
 * Opens an online game session. OnEnter creates an online Game with a fixed bet and point target,
 * fresh queues and a command collection, and seats the local player beside an OnlinePlayer while a
 * connecting loader shows. End then chains two steps: once the loader reports it is shown, the
 * deck is generated, and once deck generation ends, control passes to nextLogic. Photon events are
 * ignored while this logic is active.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ru.evrevex.spades;
using ru.evrevex.spades.controllers;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Start : SpadesUnityLogicAdvanced
{   
    /// <summary>
    /// The field keeps its value across entries, so OnEnter resets it before checking args.
    /// </summary>
    string nextLogic = "OnlineLobby";
    public override void OnEnter(params object[] args)
    {     
        nextLogic = "OnlineLobby";
        //Invite Logic
        if(args.Length > 0)
        {
           // An invite passes the target logic name as the first argument; it must be a string or
           // the cast throws.
           nextLogic = (string)args[0];   
        }

        Controller.game = new Game
        {
            id = Guid.NewGuid(),
            gameType = GameTypes.ONLINE,
            isStarted = false,
            bet = 100,
            roundNumber = -1,
            points = 10,
            dealer = 1,
            leader = 2,
            player1_score = 0,
            player2_score = 0
        };

        Controller.spadesController = new SpadesController(Controller);
        Controller.dealResponseQueue = new Queue<DealResponse>();
        Controller.drawResponseQueue = new Queue<DrawResponse>();
        Controller.discardResponseQueue = new Queue<DiscardResponse>();
        Controller.knockResponseQueue = new Queue<KnockResponse>();
        Controller.achievements = new Queue<IAchievementItem>();
        Controller.photonResponseQueue = new Queue<PhotonResponse>();
        // Records sent requests so that Synchronization can compare them with the server's last
        // processed id after a reconnect.
        Controller.requestCmdCollection = new RequestCmdCollection();
        Controller.players = new List<IPlayer>();
        Controller.players.Add(Controller.selfPlayer);
        Controller.players.Add(new OnlinePlayer("Online Player 1", "default"));

        // Only seat 0's panel is set here, and it shows a waiting label.
        ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 0, TextManager.GetString("WAITING..."), "waiting");
        Controller.DoGlobalEvent(this, "on_set_player_deadwood", "??");
        ParentAdvanced.DoGlobalEvent(this, "on_show_options", "sound", Controller.gameOptions.sound);
        ParentAdvanced.DoGlobalEvent(this, "on_show_options", "music", Controller.gameOptions.music);
        ParentAdvanced.DoGlobalEvent(this, "on_show_options", "vibration", Controller.gameOptions.vibration);
        ParentAdvanced.DoGlobalEvent(this, "on_refresh_timer", -1, 15f, 0f,
        Controller.game.gameType == GameTypes.ONLINE ? true : false);
        ParentAdvanced.DoGlobalEvent(this, "on_show_lobby_blackbkg");
        ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "CONNECTING...");
    }

    public override void Photon(params object[] args)
    {
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            case "end_deck_generate":
                {
                    Controller.SetActiveLogic(nextLogic);
                    break;
                }
            case "end_system_loader_show":
                {
                    ParentAdvanced.DoGlobalEvent(this, "on_deck_generate");
                    break;
                }
        }
    }
}
