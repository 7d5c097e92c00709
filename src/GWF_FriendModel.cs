/*
 * Adds team-selection state, a visibility flag, a seat index and a coin balance to the friend-list
 * item model; setting State or IsShow raises OnRefreshed with a key and the new value so listeners
 * can update.
 */
using System;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class GWF_FriendModel : FriendModel
{
	public enum TeamInfoStatus { INACTIVE, ACTIVE, A_TEAM, B_TEAM, NOT_MONEY }
	private TeamInfoStatus teamInfoState;
	private bool isShow;
	private int index;
	private int balanceCoins;


	public GWF_FriendModel(int friendId, string name, string avatarUrl, int status, int balanceCoins)
		: base(friendId, MFGTypes.FRIENDLIST_ITEM, name, avatarUrl, status, false)
	{
		this.balanceCoins = balanceCoins;
		this.teamInfoState = TeamInfoStatus.ACTIVE;
		// -1 marks a friend who is not seated; the controller sets it to 1 when the friend joins
		// team A.
		this.index = -1;

		OnRefreshed += delegate{};
	}

	public event MainGameController.DChanged OnRefreshed;

	public TeamInfoStatus State 
	{
		get{ return this.teamInfoState; }
		set
		{
			this.teamInfoState = value;
			OnRefreshed(new object[]{"teamInfo", value});
		}
	}

	public bool IsShow
	{
		set
		{
		    UnityEngine.Debug.Log(this.Name + " isShow = " + value);
			this.isShow = value;
			OnRefreshed(new object[]{"isShow", value});
		}
	}

	public int Index
	{
		get{ return this.index; }
		set{ this.index = value; }
	}

	public int BalanceCoins
	{
		get{ return this.balanceCoins; }
		set{ this.balanceCoins = value; }
	}
}
