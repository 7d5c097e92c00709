/*
 * Acts as the top-level game controller. The constructor registers the game-screen and game-flow
 * logics under string keys, Init builds the in-memory state and then activates the "Lobby" logic,
 * and Do forwards calls to whichever logic is active. Player settings and session values live in
 * PlayerPrefs behind properties, and most of their setters call PlayerPrefs.Save on every write.
 * The profile, leaderboards, receipts, options, friends and a single-player game snapshot are
 * stored as Newtonsoft JSON strings under fixed keys. Each load falls back to a new object, or to
 * null, when its key is empty. The public fields at the end hold the shared game, player and
 * network state.
 */
using System.Collections.Generic;
using ru.evrevex.logic;
using ru.evrevex.spades.controllers;
using ru.evrevex.spades.models;
using UnityEngine;
using Newtonsoft.Json;
using System;

namespace ru.evrevex.spades
{
    public class MainGameController : LogicControllerAdvancedBase
    {
        /// <summary>
        /// MainGameMode stores this as its int value, so member order is part of the saved format.
        /// Lobby is 0 and Shop is 7, and inserting a member earlier in the list would change what
        /// already-saved numbers read back as.
        /// </summary>
        public enum GameMode
        {
            Lobby,
            Single,
            OnlineLobby,
            Multiplayer,
            Mail,
            Friends,
            Collections,
            Shop,
            Leaderboard,
            Help,
            Options
        }

        public GameMainLogic Initializer { get; protected set; }

        public string nameGame = string.Empty;

        public delegate void DChanged(params object[] args);

        /// <summary>
        /// Each logic is registered under the key later used to activate it, and Init activates the
        /// one keyed "Lobby", so that key must stay registered. Keys need not match class names:
        /// "Continue" maps to ContinueGame and "SyncMultiplayer" maps to Synchronization.
        /// </summary>
        public MainGameController(GameMainLogic initializer, string nameGame)
        {
            Initializer = initializer;
            this.nameGame = nameGame;

            Add("Lobby", new Lobby());
            Add("Shop", new Shop());
            Add("Leaderboard", new Leaderboard());
            Add("Help", new Help());
            Add("Options", new Options());
            Add("DailyBonus", new DailyBonus());
            Add("Mail", new Mail());
            Add("Friends", new Friends());
            Add("Collections", new Collections());

            Add("SingleGameStart", new SingleGameStart());
            Add("Start", new Start());
            Add("Deal", new Deal());
            Add("Draw", new Draw());
            Add("Discard", new Discard());
            Add("Knocking", new Knocking());
            Add("GameOver", new GameOver());
            Add("Continue", new ContinueGame());

            Add("OnlineLobby", new OnlineLobby());
            Add("SyncMultiplayer", new Synchronization());
            Add("FillRoom", new FillRoom());
            Add("LeaveGame", new LeaveGame());
            Add("RestartGame", new RestartGame());
            Add("JoinOrCreate", new JoinOrCreate());
            Add("GameWithFriends", new GameWithFriends());
            Add("Invitation", new Invitation());
            Add("CleanTable", new CleanTable());
        }

        /// <summary>
        /// Keeps one saved logic name per game type, so a single-player resume and an online resume
        /// don't overwrite each other. The getter yields an empty string when there is no game or
        /// when the type is neither SINGLE nor ONLINE.
        /// </summary>
        public string LogicName
        {
            get
            {
                if (game == null)
                {
                    return string.Empty;
                }
                else
                {
                    switch (game.gameType)
                    {
                        case GameTypes.SINGLE:
                            return PlayerPrefs.GetString("saved_logic_name", string.Empty);
                        case GameTypes.ONLINE:
                            return PlayerPrefs.GetString("saved_logic_name_online", string.Empty);
                        default:
                            return string.Empty;
                    }
                }
            }
            // Unlike the getter, this reads game.gameType without a null check, so a game must be
            // set before assigning. Other game types store nothing, and this setter does not call
            // PlayerPrefs.Save.
            set
            {
                switch (game.gameType)
                {
                    case GameTypes.SINGLE:
                        PlayerPrefs.SetString("saved_logic_name", value);
                        break;
                    case GameTypes.ONLINE:
                        PlayerPrefs.SetString("saved_logic_name_online", value);
                        break;
                }
            }
        }

        public GameMode MainGameMode
        {
            // An unset key reads as Lobby (0). Any stored int is cast back without a range check,
            // so a number outside the enum yields an unnamed GameMode value.
            get { return (GameMode)PlayerPrefs.GetInt("main_game_mode", (int)GameMode.Lobby); }
            set { PlayerPrefs.SetInt("main_game_mode", (int)value); PlayerPrefs.Save(); }
        }

        public string PhotonGameHostAddress
        {
            get { return PlayerPrefs.GetString("photon_game_host_address", string.Empty); }
            set { PlayerPrefs.SetString("photon_game_host_address", value); PlayerPrefs.Save(); }
        }

        public string PhotonGameHostName
        {
            get { return PlayerPrefs.GetString("photon_game_host_name", string.Empty); }
            set { PlayerPrefs.SetString("photon_game_host_name", value); PlayerPrefs.Save(); }
        }

        public string Version
        {
            get { return MainSettings.bundleVersionCode; }
        }

        public string DeviceId
        {
            get { return MainSettings.UUID; }
        }

        public string UserID
        {
            get { return PlayerPrefs.GetString("player_id", string.Empty); }
            set { PlayerPrefs.SetString("player_id", value); PlayerPrefs.Save(); }
        }

        public AuthType AuthType
        {
            // Stored as an int, and reads as 0 when never written.
            get { return (AuthType)PlayerPrefs.GetInt("authtype", 0); }
            set { PlayerPrefs.SetInt("authtype", (int)value); PlayerPrefs.Save(); }
        }
        public string AvatarUrl
        {
            get { return PlayerPrefs.GetString("avatarurl", string.Empty); }
            set { PlayerPrefs.SetString("avatarurl", value); PlayerPrefs.Save(); }
        }

        public string DeviceModel
        {
            get { return SystemInfo.deviceModel; }
        }

        public string DeepLinkFriendId
        {
            get { return PlayerPrefs.GetString("deeplink_friend_id", string.Empty); }
            set { PlayerPrefs.SetString("deeplink_friend_id", value); PlayerPrefs.Save(); }
        }

        public bool AdEnable
        {
            // Ads count as enabled until a 0 is stored, because an unset key reads as 1.
            get { return PlayerPrefs.GetInt("ad_enable", 1) == 1; }
            set { if (value) PlayerPrefs.SetInt("ad_enable", 1); else PlayerPrefs.SetInt("ad_enable", 0); PlayerPrefs.Save(); }
        }

        /// <summary>
        /// Logs the active logic's type name, or an empty line when there is none, then passes the
        /// arguments on. With no active logic the call does nothing else.
        /// </summary>
        public override void Do(params object[] args)
        {

            Debug.Log(Active != null ? Active.GetType().Name : string.Empty);

            if (Active != null)
            {
                Active.Do(args);
            }
        }

        public override void OnUpdate(params object[] args)
        {
            if (Active != null)
            {
                UnityActive.OnUpdate(args);
            }
        }

        /// <summary>
        /// The loads run in this order and SetActiveLogic comes last, so every collection below is
        /// already assigned when the Lobby logic becomes active. LoadGameOptions also raises its
        /// mute events during this sequence.
        /// </summary>
        public override void Init()
        {
            // Offers always start as a new empty collection; they are not read from PlayerPrefs.
            offers = new OfferCollection();

            InitQueue();
            LoadSelfPlayer();
            LoadLeaderboard();
            LoadReceipts();
            LoadTables();
            LoadGameOptions();
            LoadFriendsInfo();

            SetActiveLogic("Lobby");
        }

        /// <summary>
        /// Replaces any existing request queue and command collection, so commands queued before a
        /// repeated Init are dropped.
        /// </summary>
        private void InitQueue()
        {
            photonRequestQueue = new Queue<IRequestCmd>();
            requestCmdCollection = new RequestCmdCollection();
        }

        public override void Refresh()
        {

        }

        // ====== PlayerPref saver for player profile ======
        public void SaveSelfPlayer()
        {
            // Writes the profile as JSON but does not call PlayerPrefs.Save, so it reaches disk on
            // the next Save call or when Unity flushes PlayerPrefs, for example on application
            // quit.
            string savingString = JsonConvert.SerializeObject(selfPlayer);
            PlayerPrefs.SetString("saved_player_profile", savingString);
        }
        private void LoadSelfPlayer()
        {
            // An empty or missing key gives a new profile built from two empty strings. Stored
            // JSON that fails to parse makes DeserializeObject throw, which stops Init before the
            // later loads run.
            string loadingString = PlayerPrefs.GetString("saved_player_profile", string.Empty);

            Debug.Log("SAVE PROFILE >> " + loadingString);

            if (loadingString.Length > 0)
            {
                selfPlayer = JsonConvert.DeserializeObject<SelfPlayer>(loadingString);
            }
            else
            {
                selfPlayer = new SelfPlayer(string.Empty, string.Empty);
            }

            // The social friends list is reset to empty on every load and is never persisted.
            friendsFromSocial = new List<string>();
        }

        // ====== PlayerPref saver for leaderboards ======
        public void SaveLeaderboard()
        {
            string saveString = JsonConvert.SerializeObject(topLeaderboard);
            PlayerPrefs.SetString("saved_top_leaderboard", saveString);

            saveString = JsonConvert.SerializeObject(scoresLeaderboard);
            PlayerPrefs.SetString("saved_scores_leaderboard", saveString);
        }
        public void LoadLeaderboard()
        {
            // The two boards load independently. A saved top board with no saved scores board
            // gives a restored top board and an empty scores board.
            string str = PlayerPrefs.GetString("saved_top_leaderboard", string.Empty);

            Debug.Log("SAVE TOP >> " + str);

            if (str.Length > 0)
            {
                topLeaderboard = JsonConvert.DeserializeObject<LeaderboardItemCollection>(str);

            }
            else
            {
                topLeaderboard = new LeaderboardItemCollection();
            }


            str = PlayerPrefs.GetString("saved_scores_leaderboard", string.Empty);

            Debug.Log("SAVE SCORES >> " + str);

            if (str.Length > 0)
            {
                scoresLeaderboard = JsonConvert.DeserializeObject<LeaderboardItemCollection>(str);

            }
            else
            {
                scoresLeaderboard = new LeaderboardItemCollection();
            }
        }

        public void SaveReceipts()
        {
            string savingString = JsonConvert.SerializeObject(receipts);
            PlayerPrefs.SetString("saved_receipts", savingString);
        }
        public void LoadReceipts()
        {
            // Same fallback as the other loads: a missing key gives an empty ReceiptCollection.
            string loadingString = PlayerPrefs.GetString("saved_receipts", string.Empty);

            Debug.Log("SAVE RECEIPTS >> " + loadingString);

            if (loadingString.Length > 0)
            {
                receipts = JsonConvert.DeserializeObject<ReceiptCollection>(loadingString);
            }
            else
            {
                receipts = new ReceiptCollection();
            }
        }


        public void LoadTables()
        {
            // Nothing is read from storage; the online tables list always starts empty.
            tables = new OnlineLobbyItemCollection();
        }

        public void LoadGameOptions()
        {
            string str = PlayerPrefs.GetString("saved_game_options", string.Empty);

            Debug.Log("SAVE GAME OPTIONS >> " + str);

            if (str.Length > 0)
            {
                gameOptions = JsonConvert.DeserializeObject<GameOptions>(str);
            }
            else
            {
                gameOptions = new GameOptions();
            }

            // Raises one "_on_refresh_mute" event per channel, passing the channel name and its
            // loaded value. It fires even when the options fell back to defaults, so a first run
            // still announces the default values.
            DoGlobalEvent(this, "_on_refresh_mute", new object[] { "music", gameOptions.music });
            DoGlobalEvent(this, "_on_refresh_mute", new object[] { "sound", gameOptions.sound });
        }

        public void SaveFriendsInfo()
        {
            string savingString = JsonConvert.SerializeObject(friendsInfo);
            Debug.Log(savingString);
            PlayerPrefs.SetString("saved_friends_info", savingString);
        }
        public void LoadFriendsInfo()
        {
            string loadingString = PlayerPrefs.GetString("saved_friends_info", string.Empty);

            Debug.Log("SAVE FRIENDS INFO >> " + loadingString);

            if (loadingString.Length > 0)
            {
                friendsInfo = JsonConvert.DeserializeObject<List<FriendInfo>>(loadingString);
            }
            else
            {
                friendsInfo = new List<FriendInfo>();
            }
        }

        // === Save game single =========================
        public void SaveSingleGame()
        {
            // Writes the single-player snapshot as seven separate keys, each read back by its own
            // LoadSingleGame_ method. Newtonsoft writes a null object as the text "null". For
            // example, a null round is stored as "null" (length 4), and its loader deserializes
            // that back to null.
            string str = JsonConvert.SerializeObject(game);
            PlayerPrefs.SetString("saved_game", str);

            str = JsonConvert.SerializeObject(round);
            PlayerPrefs.SetString("saved_round", str);

            // A null hands value is stored as an empty string instead, which LoadSingleGame_HANDS
            // turns into null through its length check.
            str = hands == null ? string.Empty : JsonConvert.SerializeObject(hands);
            PlayerPrefs.SetString("saved_hands", str);

            str = JsonConvert.SerializeObject(logicContainers);
            PlayerPrefs.SetString("saved_logic_containers", str);

            str = JsonConvert.SerializeObject(turnLogicContainer);
            PlayerPrefs.SetString("saved_turn_logic_container", str);

            str = JsonConvert.SerializeObject(stockPile);
            PlayerPrefs.SetString("saved_stock_pile", str);

            str = JsonConvert.SerializeObject(discardPile);
            PlayerPrefs.SetString("saved_discard_pile", str);
        }
        /// <summary>
        /// Each loader returns null when its key was never written. Because the keys are separate,
        /// a caller restoring a game must check every result on its own.
        /// </summary>
        public Game LoadSingleGame_GAME()
        {
            string str = PlayerPrefs.GetString("saved_game", string.Empty);
            return str.Length > 0 ? JsonConvert.DeserializeObject<Game>(str) : null;
        }
        public Round LoadSingleGame_ROUND()
        {
            string str = PlayerPrefs.GetString("saved_round", string.Empty);
            return str.Length > 0 ? JsonConvert.DeserializeObject<Round>(str) : null;
        }
        public Dictionary<int, List<string>> LoadSingleGame_HANDS()
        {
            string str = PlayerPrefs.GetString("saved_hands", string.Empty);
            Debug.Log("saved_hands " + str);
            return str.Length > 0 ? JsonConvert.DeserializeObject<Dictionary<int, List<string>>>(str) : null;
        }
        public Dictionary<int, LogicContainer> LoadSingleGame_LOGIC_CONTAINERS()
        {
            string str = PlayerPrefs.GetString("saved_logic_containers", string.Empty);

            Debug.Log(str);

            return str.Length > 0 ? JsonConvert.DeserializeObject<Dictionary<int, LogicContainer>>(str) : null;
        }
        public TurnLogicContainer LoadSingleGame_TURN_LOGIC_CONTAINER()
        {
            string str = PlayerPrefs.GetString("saved_turn_logic_container", string.Empty);
            return str.Length > 0 ? JsonConvert.DeserializeObject<TurnLogicContainer>(str) : null;
        }
        public List<string> LoadSingleGame_STOCK_PILE()
        {
            string str = PlayerPrefs.GetString("saved_stock_pile", string.Empty);
            return str.Length > 0 ? JsonConvert.DeserializeObject<List<string>>(str) : null;
        }
        public List<string> LoadSingleGame_DISACRD_PILE()
        {
            string str = PlayerPrefs.GetString("saved_discard_pile", string.Empty);
            return str.Length > 0 ? JsonConvert.DeserializeObject<List<string>>(str) : null;
        }



        public SpadesController spadesController;

        /// <summary>
        /// Persisted only through SaveLastknockResponse under its own key. LoadLastknockResponse
        /// returns the stored response rather than assigning it to this field.
        /// </summary>
        public KnockResponse lastKnockResponse;

        public void SaveLastknockResponse()
        {
            string saveString = JsonConvert.SerializeObject(lastKnockResponse);
            PlayerPrefs.SetString("test_knock_response", saveString);
        }
        public KnockResponse LoadLastknockResponse()
        {
            string loadedString = PlayerPrefs.GetString("test_knock_response", string.Empty);
            Debug.Log(">>>>>>>>>>> " + loadedString);

            if (loadedString.Length > 0)
            {
                return JsonConvert.DeserializeObject<KnockResponse>(loadedString);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The current game state that SaveSingleGame serializes; LogicName also reads
        /// game.gameType to pick its key.
        /// </summary>
        public Game game;
        public Round round;
        public Dictionary<int, List<string>> hands;
        public List<string> stockPile;
        public List<string> discardPile;
        public Dictionary<int, LogicContainer> logicContainers;
        public TurnLogicContainer turnLogicContainer;

        /// <summary>
        /// None of these response queues, nor photonResponseQueue below, is assigned in this class,
        /// so they remain null after Init unless something else sets them.
        /// </summary>
        public Queue<DealResponse> dealResponseQueue;
        public Queue<DrawResponse> drawResponseQueue;
        public Queue<DiscardResponse> discardResponseQueue;
        public Queue<KnockResponse> knockResponseQueue;
        public Queue<IAchievementItem> achievements;

        public Queue<PhotonResponse> photonResponseQueue;

        /// <summary>
        /// LoadSelfPlayer always sets selfPlayer, either from saved JSON or as a fresh profile.
        /// players and offlinePlayer get no value in this class.
        /// </summary>
        public IPlayer selfPlayer;
        public List<IPlayer> players;
        public IPlayer offlinePlayer;
        public LeaderboardItemCollection topLeaderboard;
        public LeaderboardItemCollection scoresLeaderboard;
        public ReceiptCollection receipts;
        public OnlineLobbyItemCollection tables;
        public List<FriendInfo> friendsInfo;
        public GameOptions gameOptions;
        public OfferCollection offers;

        public RequestCmdCollection requestCmdCollection;
        public Queue<IRequestCmd> photonRequestQueue;

        public List<string> friendsFromSocial;
        public Dictionary<string, object> additionalData;
    }
}
