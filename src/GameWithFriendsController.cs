/*
 * Coordinates the game-with-friends screen: it picks the table (bet and points), holds friends
 * loaded from JSON, filters them and tracks one slot per team. The local player sits in team B
 * slot 0 and a chosen friend in team A slot 0. Views are driven only through DoGlobalEvent calls
 * with event names and argument arrays. The constructor sets the default table and seats the
 * player, FillFriendsList fills the list, and ClearCollection saves the friends before emptying
 * everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.views;
using ru.evrevex.spades.models;
using LitJson;
using Smart2DSplash.Animation;
using UnityEngine;

public class GameWithFriendsController
{
    /// <summary>
    /// Online friends come first, then offline ones; filtering and seating change these instances.
    /// </summary>
    public List<GWF_FriendModel> gwfFriends;

    private List<GWF_FriendModel> aTeam; //players selected from friends
    private List<GWF_FriendModel> bTeam;

    private MainGameController controller;

    public GameWithFriendsController(MainGameController controller)
    {
        this.controller = controller;

        if (this.controller.tables == null)
            this.controller.tables = new OnlineLobbyItemCollection();

        this.RefreshTable();

        gwfFriends = new List<GWF_FriendModel>();

        // Each team is pre-sized to one null slot, so index 0 can be assigned and tested; null
        // means empty.
        aTeam = new List<GWF_FriendModel>(new GWF_FriendModel[1]);
        bTeam = new List<GWF_FriendModel>(new GWF_FriendModel[1]);

        // The local player is modeled with id 0 and status 0, takes the avatar string "self" and
        // uses the current coin balance.
        GWF_FriendModel gwfModel = new GWF_FriendModel(0, controller.selfPlayer.Name,
                                                       "self", 0, (controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS] as BalanceWidget).Count);
        bTeam[0] = gwfModel;
        bTeam[0].Index = 0;

        this.controller.DoGlobalEvent(this, "gwf_set_player", new object[] { 0, 1, "self" });
    }

    public void ShowFriends()
    {
        controller.DoGlobalEvent(this, "gwf_show_friends", new object[] { gwfFriends });
    }

    public void ShowTable()
    {
        controller.DoGlobalEvent(this, "gwf_set_table_button", new object[] { true });
        controller.DoGlobalEvent(this, "gwf_show_table");
    }

    /// <summary>
    /// A balance equal to the bet is enough: 500 coins against a bet of 500 gives true, and against
    /// 1000 gives false.
    /// </summary>
    public bool EnoughMoneyToPlay(string id)
    {
        bool ret = true;

        if ((controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS] as BalanceWidget).Count < controller.tables.GetItem(id).Bet)
            ret = false;

        return ret;
    }

    /// <summary>
    /// Makes table id current and copies its bet and points into controller.game. It then sends
    /// on_set_table and gwf_refresh_table with the bet text, a points text such as "250 PTS." and
    /// the id.
    /// </summary>
    public void RefreshTable(string id = "black_spades")
    {
        controller.tables.currentGame = controller.tables.GetItem(id);
        controller.game.bet = controller.tables.currentGame.Bet;
        controller.game.points = controller.tables.currentGame.Points;

        this.controller.DoGlobalEvent(this, "on_set_table", new object[] {
            controller.tables.currentGame.Id,
        });

        controller.DoGlobalEvent(this, "gwf_refresh_table", new object[] {
            controller.tables.currentGame.Bet.ToString(),
            controller.tables.currentGame.Points + " PTS.",
            controller.tables.currentGame.Id
        });
    }

    /// <summary>
    /// Moves friends only between ACTIVE and NOT_MONEY; INACTIVE and seated friends are left alone.
    /// With a bet of 1000, an ACTIVE friend holding 800 becomes NOT_MONEY.
    /// </summary>
    public void RefreshFriendsByBet()
    {
        for (int i = 0; i < gwfFriends.Count; i++)
        {
            if (gwfFriends[i].BalanceCoins < controller.tables.currentGame.Bet)
            {
                if (gwfFriends[i].State == GWF_FriendModel.TeamInfoStatus.ACTIVE)
                    gwfFriends[i].State = GWF_FriendModel.TeamInfoStatus.NOT_MONEY;
            }
            else
            {
                if (gwfFriends[i].State == GWF_FriendModel.TeamInfoStatus.NOT_MONEY)
                    gwfFriends[i].State = GWF_FriendModel.TeamInfoStatus.ACTIVE;
            }
        }
    }

    /// <summary>
    /// Seated friends are skipped. When active, every other friend, including INACTIVE ones, is set
    /// by balance against bet; otherwise all of them become INACTIVE.
    /// </summary>
    public void RefreshFriendsByActive(bool isActive)
    {
        for (int i = 0; i < gwfFriends.Count; i++)
        {
            if (gwfFriends[i].State != GWF_FriendModel.TeamInfoStatus.A_TEAM &&
                gwfFriends[i].State != GWF_FriendModel.TeamInfoStatus.B_TEAM)
            {
                if (isActive)
                {
                    if (gwfFriends[i].BalanceCoins < controller.tables.currentGame.Bet)
                        gwfFriends[i].State = GWF_FriendModel.TeamInfoStatus.NOT_MONEY;
                    else
                        gwfFriends[i].State = GWF_FriendModel.TeamInfoStatus.ACTIVE;
                }
                else
                    gwfFriends[i].State = GWF_FriendModel.TeamInfoStatus.INACTIVE;
            }
        }
    }

    /// <summary>
    /// Only acts when team A has a friend; it sends 1 for active and 0 for inactive.
    /// </summary>
    public void RefreshCancelButton(bool isActive)
    {
        int i = isActive ? 1 : 0;

        if (aTeam[0] != null)
            controller.DoGlobalEvent(this, "gwf_set_player", new object[] { 1, i, "extra" });
    }

    /// <summary>
    /// Appends, so a second call without ClearCollection adds duplicates; the casts need id, status
    /// and balance1 as ints.
    /// </summary>
    public void FillFriendsList(JsonData data)
    {
        for (int i = 0; i < data["friends_online"].Count; i++)
        {
            gwfFriends.Add(new GWF_FriendModel((int)data["friends_online"][i]["id"],
                                            (string)data["friends_online"][i]["username"],
                                            (string)data["friends_online"][i]["avatar"],
                                            (int)data["friends_online"][i]["status"],
                                            (int)data["friends_online"][i]["balance1"]));
        }

        for (int i = 0; i < data["friends_offline"].Count; i++)
        {
            gwfFriends.Add(new GWF_FriendModel((int)data["friends_offline"][i]["id"],
                                            (string)data["friends_offline"][i]["username"],
                                            (string)data["friends_offline"][i]["avatar"],
                                            (int)data["friends_offline"][i]["status"],
                                            (int)data["friends_offline"][i]["balance1"]));
        }
    }

    /// <summary>
    /// 0 shows every friend, 1 shows only friends whose Status is 0, and any other index changes
    /// nothing.
    /// </summary>
    public void HandleOnToggleEvent(int index)
    {
        if (index == 0)
        {
            for (int i = 0; i < gwfFriends.Count; i++)
                gwfFriends[i].IsShow = true;
        }
        else if (index == 1)
        {
            for (int i = 0; i < gwfFriends.Count; i++)
            {
                if ((int)gwfFriends[i].Status == 0)
                    gwfFriends[i].IsShow = true;
                else
                    gwfFriends[i].IsShow = false;
            }
        }
    }

    /// <summary>
    /// Case-insensitive substring match: "ann" shows "Joanna" and hides "Bob".
    /// </summary>
    public void HandleOnEndEdit(string name)
    {
        for (int i = 0; i < gwfFriends.Count; i++)
        {
            if (gwfFriends[i].Name.ToLower().IndexOf(name.ToLower()) > -1)
                gwfFriends[i].IsShow = true;
            else
                gwfFriends[i].IsShow = false;
        }
    }

    /// <summary>
    /// Only "A" is handled. A friend is seated only when slot 0 is empty and the friend is not
    /// already in it; the friend then gets Index 1 and state A_TEAM, and the table button is turned
    /// off.
    /// </summary>
    public void EndSetTeam(GWF_FriendModel m, string team)
    {
        Debug.Log(team);

        switch (team)
        {
            case "A":
                if (!IsFullTeam(aTeam))
                {
                    if (aTeam.IndexOf(m) == -1)
                    {
                        aTeam[0] = m;
                        aTeam[0].Index = 1;
                        aTeam[0].State = GWF_FriendModel.TeamInfoStatus.A_TEAM;

                        controller.DoGlobalEvent(this, "gwf_set_table_button", new object[] { false });
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The sprite goes to slot 1 only for the friend in team A, but the challenge button is enabled
    /// in every case.
    /// </summary>
    public void EndAvatarTransition(GWF_FriendModel f, Sprite spr)
    {
        if (aTeam.IndexOf(f) > -1)
            controller.DoGlobalEvent(this, "gwf_set_player", new object[] { 1, 1, string.Empty, spr });

        controller.DoGlobalEvent(this, "gwf_set_challenge_button", new object[] { true, "CHALLENGE" });
    }

    /// <summary>
    /// Index 0, the local player, is not removable; index 1 puts the friend back to ACTIVE whatever
    /// their balance.
    /// </summary>
    public void BtnPlayerCancel(int index)
    {
        switch (index)
        {
            case 0:
                break;
            case 1:
                aTeam[0].State = GWF_FriendModel.TeamInfoStatus.ACTIVE;
                controller.DoGlobalEvent(this, "gwf_set_player", new object[] { 1, 0, "default" });
                aTeam[0] = null;
                break;
        }

        // Reverses what seating did: the challenge button goes off and the table button comes back
        // on.
        if (aTeam[0] == null)
        {
            controller.DoGlobalEvent(this, "gwf_set_challenge_button", new object[] { false, "CHALLENGE" });
            controller.DoGlobalEvent(this, "gwf_set_table_button", new object[] { true });
        }
    }

    /// <summary>
    /// Friend info is saved before the list is cleared. The team lists are emptied rather than
    /// nulled.
    /// </summary>
    public void ClearCollection()
    {
        controller.friendsInfo = GetFriendsInfo();
        controller.SaveFriendsInfo();

        gwfFriends.Clear();
        aTeam.Clear();
        bTeam.Clear();

        controller.DoGlobalEvent(this, "gwf_set_player", new object[] { 0, 0, "default" });
        controller.DoGlobalEvent(this, "gwf_set_player", new object[] { 1, 0, "default" });
    }

    #region Service Funtions
    /// <summary>
    /// With one-slot teams, full means the slot holds a friend.
    /// </summary>
    private bool IsFullTeam(List<GWF_FriendModel> team)
    {
        int count = 0;

        for (int i = 0; i < team.Count; i++)
        {
            if (team[i] != null)
                count++;
        }

        if (count < 1)
            return false;
        
        return true;
    }

    public int[] GetPlayersId()
    {
        List<int> _list = new List<int>();

        if (aTeam[0] != null)
            _list.Add(aTeam[0].Id);

        return _list.ToArray();
    }

    /// <summary>
    /// Index plus one, so a seated friend with Index 1 gives 2; with an empty slot the array is
    /// empty.
    /// </summary>
    public int[] GetPlayersIndex()
    {
        List<int> _list = new List<int>();

        if (aTeam[0] != null)
            _list.Add(aTeam[0].Index + 1);

        return _list.ToArray();
    }

    public List<FriendInfo> GetFriendsInfo()
    {
        List<FriendInfo> _list = new List<FriendInfo>();

        for (int i = 0; i < gwfFriends.Count; i++)
            _list.Add(new FriendInfo(gwfFriends[i].Id, gwfFriends[i].Name, gwfFriends[i].AvatarUrl));

        return _list;
    }
    #endregion
}
