/*
 * Player filled from one LitJson profile object. The constructor builds the same twelve widgets as
 * OnlinePlayer; Refresh then reads each profile section and hands it to its widget in a fixed
 * order. Nested sections are written back to JSON text and read again by Newtonsoft into Photon
 * Hashtables, so the widgets receive the same types that OnlinePlayer passes them. Only eight of
 * the twelve widgets are refreshed here: diamonds, local statistics, send-gifts and cups keep
 * their initial state.
 */
using System.Collections.Generic;

public class OfflinePlayer : Player
{
	/// <summary>
	/// Profile id copied from the JSON on each Refresh; it stays 0 until the first Refresh.
	/// </summary>
	public int id;

    public OfflinePlayer(string name, string avatar) : base(name, avatar, ru.evrevex.spades.models.PlayerTypes.OFFLINE)
	{
		SetupWidgets();
	}

	private void SetupWidgets()
	{
		// Each widget's name matches its key. ADD_FRIEND is the only one built with true, and the
		// two balance widgets are passed 500 and 10.
		Widgets = new Dictionary<ru.evrevex.spades.models.WidgetTypes, ru.evrevex.spades.models.IWidget>();
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.BALANCE_COINS, new BalanceWidget("BALANCE_COINS", 500, false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.BALANCE_DIAMONDS, new BalanceWidget("BALANCE_DIAMONDS", 10, false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.LEVEL, new LevelWidget("LEVEL", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.TOP_RING, new TopRingWidget("TOP_RING", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.STATISTICS_LOCAL, new StatisticsWidget("STATISTICS_LOCAL", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.STATISTICS_ONLINE, new StatisticsWidget("STATISTICS_ONLINE", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.MY_GIFTS, new MyGiftsWidget("MY_GIFTS", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.SEND_GIFTS, new SendGiftsWidget("SEND_GIFTS", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.ADD_FRIEND, new AddFriendWidget("ADD_FRIEND", true));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.ITEM_COLLECTIONS, new ItemCollectionsWidget("ITEM_COLLECTIONS", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS, new RewardsWidget("REWARD_RINGS", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.REWARD_CUPS, new RewardsWidget("REWARD_CUPS", false));
	}

    public override void Refresh(params object[] args)
	{
		// args[0] must be a JsonData object holding id, balance1, exp, stats, rewards.rings,
		// collectionItems, gifts and relation. A missing key or a value of the wrong type fails
		// the matching lookup or cast.
		LitJson.JsonData player = (LitJson.JsonData)args[0];

        id = (int)player["id"];
        SetBalance(player);
        SetStats(player);
        SetRewards(player);
        SetCollections(player);
        SetGifts(player);
        SetRelation(player);
        SetLevel(player);
    }


    private void SetBalance(LitJson.JsonData player)
    {
        Widgets[ru.evrevex.spades.models.WidgetTypes.BALANCE_COINS].Do("refresh", (int)player["balance1"]);
    }

    private void SetLevel(LitJson.JsonData player)
    {
        Widgets[ru.evrevex.spades.models.WidgetTypes.LEVEL].Do("refresh", (int)player["exp"]);
    }

    private void SetRewards(LitJson.JsonData player)
    {
        // The round trip through JSON text turns the LitJson subtree into the Hashtable shape that
        // RewardsWidget also gets from OnlinePlayer.
        ExitGames.Client.Photon.Hashtable rings = Newtonsoft.Json.JsonConvert.DeserializeObject<ExitGames.Client.Photon.Hashtable>(player["rewards"]["rings"].ToJson());
        UnityEngine.Debug.Log(rings);
        Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS].Do("refresh", rings);
        // Must follow the rings refresh, because TopRewardName is read from the widget that was
        // just updated.
        Widgets[ru.evrevex.spades.models.WidgetTypes.TOP_RING].Do("refresh", ((RewardsWidget)Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS]).TopRewardName);
    }

    private void SetCollections(LitJson.JsonData player)
    {
        // collectionItems is expected to be a JSON array; each element becomes one Hashtable.
        ExitGames.Client.Photon.Hashtable[] itemList = Newtonsoft.Json.JsonConvert.DeserializeObject<ExitGames.Client.Photon.Hashtable[]>(player["collectionItems"].ToJson());
        UnityEngine.Debug.LogError(itemList);
        Widgets[ru.evrevex.spades.models.WidgetTypes.ITEM_COLLECTIONS].Do("refresh", itemList);
    }

    private void SetStats(LitJson.JsonData player)
    {
        ExitGames.Client.Photon.Hashtable stats = Newtonsoft.Json.JsonConvert.DeserializeObject<ExitGames.Client.Photon.Hashtable>(player["stats"].ToJson());
        UnityEngine.Debug.Log(stats);
        // Uses the refresh_online action on the online statistics widget, as OnlinePlayer does;
        // STATISTICS_LOCAL is left untouched.
        Widgets[ru.evrevex.spades.models.WidgetTypes.STATISTICS_ONLINE].Do("refresh_online", stats);
    }

    private void SetGifts(LitJson.JsonData player)
    {
        ExitGames.Client.Photon.Hashtable[] giftsList = Newtonsoft.Json.JsonConvert.DeserializeObject<ExitGames.Client.Photon.Hashtable[]>(player["gifts"].ToJson());
        UnityEngine.Debug.Log(giftsList);
        Widgets[ru.evrevex.spades.models.WidgetTypes.MY_GIFTS].Do("refresh", giftsList);
    }

    private void SetRelation(LitJson.JsonData player)
    {
        // relation is read as text and parsed, so either a JSON number or a numeric string works.
        // 0 passes true and any other number passes false. Non-numeric text throws
        // FormatException.
        Widgets[ru.evrevex.spades.models.WidgetTypes.ADD_FRIEND].Do("refresh", (int.Parse(player["relation"].ToString()) == 0 ? true : false));
    }
}
