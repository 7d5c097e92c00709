/*
 * Defines the fixed list of online lobby rooms and their per-room state. The collection builds
 * five OnlineLobbyItem entries keyed by id and returns them by key, by position in keys, or as a
 * new list. Each OnlineLobbyItem carries its bet, points and ring reward codes, and exposes a
 * prize text derived from the bet. Whenever its player count or a victory counter is set, it
 * raises OnRefresh with that field's name, so listeners can redraw just that value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OnlineLobbyItemCollection
{
	private Dictionary<string, OnlineLobbyItem> items;
	private List<string> keys;	// to have order of the 'items' collection
	/// <summary>
	/// Public slot for the room in use; it starts null and is never set inside this class.
	/// </summary>
	public OnlineLobbyItem currentGame;

	public OnlineLobbyItemCollection()
	{
		items = new Dictionary<string, OnlineLobbyItem>();
		// Arguments are id, bet, points, knock-and-gin flag, players, current victories, required
		// victories and ring reward codes. All rooms start with zero players and zero victories;
		// only the first needs 5 victories, the rest need 10.
		items.Add("black_spades", new OnlineLobbyItem("black_spades", 100, 25, true, 0, 0, 5, new string[] {"500_c", "500_e"}));
		items.Add("neon_blue", new OnlineLobbyItem("neon_blue", 1000, 50, true, 0, 0, 10, new string[] {"10000_c", "10000_e"}));
		items.Add("neon_red", new OnlineLobbyItem("neon_red", 5000, 50, true, 0, 0, 10, new string[] {"50000_c", "50000_e"}));
		items.Add("cowboy", new OnlineLobbyItem("cowboy", 10000, 75, true, 0, 0, 10, new string[] {"100K_c", "100K_e"}));
		items.Add("xo", new OnlineLobbyItem("xo", 50000, 100, true, 0, 0, 10, new string[] {"500K_c", "500K_e"}));
		keys = new List<string>();
		keys = items.Keys.ToList();
		currentGame = null;
	}

	/// <summary>
	/// index counts into keys; an index out of range throws ArgumentOutOfRangeException from the
	/// list.
	/// </summary>
	public OnlineLobbyItem GetItem(int index)
	{
		string key = keys[index];

		return items[key];
	}

	/// <summary>
	/// An unknown key throws KeyNotFoundException rather than returning null.
	/// </summary>
	public OnlineLobbyItem GetItem(string key)
	{
		return items[key];
	}

	public List<OnlineLobbyItem> GetItems()
	{
		// Returns a new list, so adding to it or removing from it leaves the collection unchanged;
		// the item objects themselves are shared.
		return items.Values.ToList();
	}
}


public class OnlineLobbyItem
{
	public event ru.evrevex.spades.MainGameController.DChanged OnRefresh;

	private string id;
	private int bet;
	private int points;
	private bool knockAndGin;
	private int playersCount;
	private int currentVictories;
	private int requiredVictories;
	private string[] ringRewards;

	private LeaderboardItemCollection topLeaderboardCollection;
	private LeaderboardItemCollection friendsLeaderboardCollection;

	public OnlineLobbyItem(string _id, int _bet, int _points, bool _knockAndGin, int _playersCount, int _currentVictories, int _requiredVictories, string[] _ringRewards)
	{
		id = _id;
		bet = _bet;
		points = _points;
		knockAndGin = _knockAndGin;
		playersCount = _playersCount;
		currentVictories = _currentVictories;
		requiredVictories = _requiredVictories;
		ringRewards = _ringRewards;

		// The empty handler keeps OnRefresh non-null, so the setters below can raise it without
		// checking for a subscriber.
		OnRefresh += delegate(object[] a) {};

		// Each room owns its own pair of leaderboards, created empty here and exposed only through
		// getters.
		topLeaderboardCollection = new LeaderboardItemCollection();
		friendsLeaderboardCollection = new LeaderboardItemCollection();
	}
		

	public string Id
	{
		get
		{
			return id;
		}
	}

	public int Bet
	{
		get
		{
			return bet;
		}
	}

	public int Points
	{
		get
		{
			return points;
		}
	}

	public bool KnockAndGin
	{
		get
		{
			return knockAndGin;
		}
	}

	public string Prize
	{
		get {
			// Prize is twice the bet less ten percent, with one space before the last three
			// digits. For example, bet 1000 gives 1800, shown as "1 800", and bet 50000 gives "90
			// 000". Only one space is ever inserted.
			string sPrize = (bet*2*0.9f).ToString();

			if (sPrize.Length > 3)
			{
				sPrize = (sPrize).Insert((sPrize).Length - 3, " ");
			}

			return sPrize;
		}
	}

	public int PlayersCount
	{
		get {
			return playersCount;
		}
		// Each of these setters raises OnRefresh with the field name, even when the new value
		// equals the old one.
		set {
			playersCount = value;
			OnRefresh("playersCount");
		}
	}

	public int CurrentVictories
	{
		get {
			return currentVictories;
		}
		set {
			currentVictories = value;
			OnRefresh("currentVictories");
		}
	}

	public int RequiredVictories
	{
		get {
			return requiredVictories;
		}
		set {
			requiredVictories = value;
			OnRefresh("requiredVictories");
		}
	}

	public string[] RingRewards
	{
		get
		{
			return ringRewards;
		}
	}

	public LeaderboardItemCollection TopLeaderboardCollection
	{
		get
		{
			return topLeaderboardCollection;
		}
	}

	public LeaderboardItemCollection FriendsLeaderboardCollection
	{
		get
		{
			return friendsLeaderboardCollection;
		}
	}
}
