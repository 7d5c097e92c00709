/*
 * Player whose profile comes from a Hashtable of Photon properties and is updated piece by piece.
 * The constructor builds the same twelve widgets as OfflinePlayer. Refresh receives the full
 * property table plus the list of keys that changed, and passes only those keys on to their
 * widgets. This lets a caller send a partial update without redrawing every widget.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class OnlinePlayer : Player
{

	public OnlinePlayer(string name, string avatar) : base(name, avatar, ru.evrevex.spades.models.PlayerTypes.ONLINE)
	{
		SetupWidgets();
	}

	private void SetupWidgets()
	{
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
		// args[0] holds all current properties and args[1] the names of the changed ones. args[2]
		// must be the MainGameController, but it is read only when "id" is among the changes.
		Hashtable profileProperties = (Hashtable)args[0];
		List<string> changes = (List<string>)args[1];


		// Keys are handled in list order. Unknown keys are ignored, and a repeated key refreshes
		// its widget again.
		foreach (string key in changes)
		{
			switch (key)
			{
				case "id":
					ru.evrevex.spades.MainGameController mainGameController = (ru.evrevex.spades.MainGameController)args[2];
					bool isFriend = false;
					// Linear scan of the controller's friend list for this profile's id; the
					// add-friend widget gets true only when no match is found.
					for (int i = 0; i < mainGameController.friendsInfo.Count; i++)
					{
						if (mainGameController.friendsInfo[i].id == (int)profileProperties["id"])
						{
							isFriend = true;
							break;
						}
					}

					Widgets[ru.evrevex.spades.models.WidgetTypes.ADD_FRIEND].Do("refresh", !isFriend);
					break;
				case "username":
					// Only the base name changes here; no widget is told about it.
					Name = (string)profileProperties["username"];
					break;
				case "balance1":
					Widgets[ru.evrevex.spades.models.WidgetTypes.BALANCE_COINS].Do("refresh", (int)profileProperties["balance1"]);
					break;
				case "balance2":
					Widgets[ru.evrevex.spades.models.WidgetTypes.BALANCE_DIAMONDS].Do("refresh", (int)profileProperties["balance2"]);
					break;
				case "stats":
					Widgets[ru.evrevex.spades.models.WidgetTypes.STATISTICS_ONLINE].Do("refresh_online", (Hashtable)profileProperties["stats"]);
					break;
				case "exp":
					Widgets[ru.evrevex.spades.models.WidgetTypes.LEVEL].Do("refresh", (int)profileProperties["exp"]);
					break;
				case "rewards":
					// rewards must hold both a rings and a cups Hashtable. TOP_RING goes last
					// because it reads TopRewardName from the rings widget that was just updated.
					Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS].Do("refresh", (Hashtable)((Hashtable)profileProperties["rewards"])["rings"]);
					Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_CUPS].Do("refresh", (Hashtable)((Hashtable)profileProperties["rewards"])["cups"]);
					Widgets[ru.evrevex.spades.models.WidgetTypes.TOP_RING].Do("refresh", ((RewardsWidget)Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS]).TopRewardName);
					break;
				case "gifts":
					// gifts and collectionItems must already be stored as Hashtable arrays; any
					// other type fails the cast.
					Widgets[ru.evrevex.spades.models.WidgetTypes.MY_GIFTS].Do("refresh", (Hashtable[])profileProperties["gifts"]);
					break;
				case "collectionItems":
					Widgets[ru.evrevex.spades.models.WidgetTypes.ITEM_COLLECTIONS].Do("refresh", (Hashtable[])profileProperties["collectionItems"]);
					break;
			}
		}
	}
}
