/*
 * Runs the daily bonus screen as a small state machine. Entering shows the loader, and once the
 * loader reports it is shown, a get_bonus request goes out; its JSON reply fills in the wins,
 * multiplier and bonuses and starts the slot machine. Each finished spin animation uses up one
 * entry of the wins array until none are left, and then the row bonus and total win are shown. A
 * spin purchase stores the store receipt, sends it to the server and, on success, plays the new
 * wins and adds their reward. OnExit credits any positive total to the balance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using LitJson;
using ru.evrevex.spades;
using ru.evrevex.spades.core;
using ru.evrevex.spades.models;
using ru.evrevex.spades.controllers;

public class DailyBonus : SpadesUnityLogicAdvanced {
	/// <summary>
	/// The current state decides which server replies AnalysisData accepts and whether the request
	/// timeout is running.
	/// </summary>
	private enum DailyState
	{
		IDLE,
		GET_BONUS,
		SEND_RECEIPT,
		SPIN,
		ERROR
	}

	/// <summary>
	/// Number of spins still to play. The current win is spinWins[spinWins.Length - spinCount], so
	/// with 3 wins the index runs 0, 1, 2 as spinCount drops from 3 to 1.
	/// </summary>
	private int spinCount;

	private int[] spinWins;

	/// <summary>
	/// Server multiplier passed to the slot machine display. While it is 1 and something was won,
	/// closing offers a doubling video instead of leaving.
	/// </summary>
	private int multiple;

	private int prizeDay;

	private int friendsBonus;

	private int collectionsBonus;

	/// <summary>
	/// Amount credited through mod_refresh_balance in OnExit. A purchased spin set adds to it, and
	/// the doubling video multiplies it by two.
	/// </summary>
	private int totalWin;

	/// <summary>
	/// Cleared after a purchased spin set, so the final summary skips the row bonus and passes 0.5
	/// instead of 2.0 to on_do_totalwin.
	/// </summary>
	private bool showRowBonus;

	private DailyState state;

	/// <summary>
	/// Seconds accumulated toward timerCount while startTimer is set. It is reset to zero whenever
	/// the state changes.
	/// </summary>
	private float df;

	private float timerCount;

	private bool startTimer;

	private DailyState State
	{
		get
		{
			return state;
		}
		// Every assignment, even to the same value, logs the value and reruns RefreshState, which
		// restarts or stops the request timeout.
		set
		{
			state = value;
			Debug.Log(value);
			RefreshState();
		}
	}

	/// <summary>
	/// Resets the values for each visit. The server request itself waits for
	/// end_system_loader_show, so the loader is on screen before it goes out.
	/// </summary>
	public override void OnEnter (params object[] args)
	{
		spinCount = 1;
		multiple = 1;
		prizeDay = 0;
		friendsBonus = 0;
		collectionsBonus = 0;
		totalWin = 0;
		showRowBonus = true;
		State = DailyState.IDLE;
		ParentAdvanced.DoGlobalEvent(this, "on_show_lobby_blackbkg");
		ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "CONNECTING...");
	}

	public override void OnUpdate (params object[] args)
	{
		if (startTimer) {
			// args[0] is treated as the seconds elapsed since the last frame.
			df += (float)args[0];
			if (df >= timerCount) {
				TimerIsOver();
			}
		}
	}

	public override void Btn (params object[] args)
	{
		switch((string)args[0])
		{
		case "btn_dailybonus_close":
			// If something was won and no multiplier applies, closing shows the doubling offer
			// instead of returning to the lobby.
			if (totalWin > 0 && multiple == 1) {
				ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "double_daily_bonus", "system_message_header_2", "system_message_text_2");
			} else {
				Controller.SetActiveLogic("Lobby", new object[] { "pause" });
			}
			break;
		case "btn_spin_buy":
			ParentAdvanced.DoGlobalEvent(this, "on_dailybonus_spins_buy");
			break;
		case "btn_leave_db":
			Controller.SetActiveLogic("Lobby", new object[] { "pause" });
			break;
		case "btn_double_db":
			ParentAdvanced.DoGlobalEvent(this, "on_show_unity_rewarded_video", "double_daily_bonus");
			break;
		case "btn_check_share":
			// The checkbox state comes nested in args[1]. It is stored as 1 or 0, and OnExit reads
			// it with a default of 1.
			args = args[1] as object[];
			if ((bool)args[0]) {
				PlayerPrefs.SetInt("save_check_share", 1);
			} else {
				PlayerPrefs.SetInt("save_check_share", 0);
			}
			break;
		}
	}
	
	public override void End(params object[] args)
	{
		switch ((string)args[0]) 
		{
		case "end_dailybonus_show":
			// 24 * 60 * 60 = 86400 seconds.
			ParentAdvanced.DoGlobalEvent(this, "on_daily_bonus_start_timer", 24 * 60 * 60);
			State = DailyState.SPIN;
			// on_spin receives the number of spins left after the current one, so a single spin
			// sends "0".
			ParentAdvanced.DoGlobalEvent(this, "on_spin", (spinCount - 1).ToString());
			break;
		case "end_dailybonus_spin":
			spinCount--;
			if (spinCount > 0) {
				// With 3 wins, the first end leaves spinCount at 2 and shows spinWins[1]; the
				// second leaves 1 and shows spinWins[2].
				ParentAdvanced.DoGlobalEvent(this, "on_show_slotmachine", spinWins[spinWins.Length - spinCount], multiple);
				ParentAdvanced.DoGlobalEvent(this, "on_spin", (spinCount - 1).ToString());
			} else {
				if (showRowBonus) {
					ParentAdvanced.DoGlobalEvent(this, "on_do_rowbonus", prizeDay, friendsBonus, collectionsBonus);
					ParentAdvanced.DoGlobalEvent(this, "on_do_totalwin", totalWin, 2.0f);
				} else {
					ParentAdvanced.DoGlobalEvent(this, "on_do_totalwin", totalWin, 0.5f);
				}
				State = DailyState.IDLE;
			}
			break;
		case "end_shop_purchased":
			args = args[1] as object[];
			// args[1] holds the item id and a JSON string whose Payload and TransactionID build
			// the Receipt. The receipt is saved before sending, so it remains stored until a
			// server reply removes it.
			JsonData data = JsonMapper.ToObject((string)args[1]);
			Receipt r = new Receipt((string)args[0], (string)data["Payload"], (string)data["TransactionID"]);
			Controller.receipts.Add(r);
			Controller.SaveReceipts();
			SendReceiptRequest(r);
			break;
		case "end_shop_failed":
			Debug.Log("END SHOP FAILED");
			ParentAdvanced.DoGlobalEvent(this, "on_refresh_dailybonus_buttons", true);
			break;
		case "end_system_loader_show":
			GetBonusRequest();
			break;
		case "end_double_daily_bonus":
			// Doubling happens before the lobby switch, so OnExit credits the doubled amount.
			totalWin *= 2;
			Controller.SetActiveLogic("Lobby", new object[] { "pause" });
			break;
		}
	}

	public override void Response (params object[] args)
	{
		switch((string)args[0]) 
		{
		// Transport and RPC errors are only logged. The state stays unchanged, so the 10-second
		// timeout then moves to ERROR.
		case "response_jsonrpc_error":
			Debug.Log("response_jsonrpc_error");
			break;
			
		case "response_jsonrpc_rpcerror":
			Debug.Log("response_jsonrpc_rpcerror");
			break;
			
		case "response_jsonrpc":
			AnalysisData((JsonData)args[1]);
			break;
		}
	}

	public override void OnExit (params object[] args)
	{
		if(totalWin > 0)
		{
			Mod("mod_refresh_balance", new object[] { totalWin });
		}
		ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
		ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
		ParentAdvanced.DoGlobalEvent(this, "on_hide_dailybonus");

		// The share event fires unless the player has unchecked the share box.
		if(PlayerPrefs.GetInt("save_check_share", 1) == 1)
		{
			ParentAdvanced.DoGlobalEvent(this, "on_fb_app_share", "http://billing.example/share/gr_daily.html", string.Empty, string.Empty, "http://billing.example/img/ginrummy_daily.png");
		}
	}

	#region private
	private void GetBonusRequest()
	{
		State = DailyState.GET_BONUS;
		Dictionary<string, object> loadParams = new Dictionary<string, object>();
		loadParams.Add("cmd", "get_bonus");
		loadParams.Add("uid", Controller.DeviceId);
		// The reply comes back through Response as response_jsonrpc and is matched in AnalysisData
		// by cmd and state.
		ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "get_bonus", loadParams, "POST");
	}

	private void SendReceiptRequest(Receipt r)
	{
		State = DailyState.SEND_RECEIPT;
		string receiptItemId = r.ItemId;
		Dictionary<string, object> loadParams = new Dictionary<string, object>();

		string receiptPayload = r.Payload;
		loadParams.Add("uid", Controller.DeviceId);
		loadParams.Add("game", Controller.nameGame);
		loadParams.Add("transactionId", r.TransactionId);
		loadParams.Add("store", "gp");
		// The payload string is parsed so the receipt goes into the request as a JSON object
		// rather than as text.
		JsonData jData = JsonMapper.ToObject(receiptPayload);
		loadParams.Add("receipt", jData);

		Debug.Log("SHOP SEND RECEIPT");

		ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "send_receipt", loadParams, "POST");
	}

	private void AnalysisData(JsonData data)
	{
		// Each reply is matched on both cmd and the current state, so a reply arriving after a
		// timeout or a state change is ignored.
		if ((string)data["cmd"] == "get_bonus" && State == DailyState.GET_BONUS)
		{
			ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
			
			switch ((string)data["status"])
			{
			case "OK":
				prizeDay = (int)data["daily_bonus_level"];
				multiple = (int)data["mult"];
				// spinCount starts at the number of wins, so the first win shown is spinWins[0].
				spinCount = data["wins"].Count;
				spinWins = new int[data["wins"].Count];
				for (int i = 0; i < data["wins"].Count; i++)
				{
					spinWins[i] = (int)data["wins"][i];
				}
				// Only positions 1 and 2 of the bonus array are read.
				friendsBonus = (int)data["bonus"][1];
				collectionsBonus = (int)data["bonus"][2];
				totalWin = (int)data["reward"];
				ParentAdvanced.DoGlobalEvent(this, "on_show_dailybonus", prizeDay);
				ParentAdvanced.DoGlobalEvent(this, "on_show_slotmachine", spinWins[spinWins.Length - spinCount], multiple);
				ParentAdvanced.DoGlobalEvent(this, "on_refresh_spincount", spinCount.ToString());
				break;
			// ERR changes nothing, so the state stays GET_BONUS with the loader hidden, and the
			// timeout later moves to ERROR and back to the lobby.
			case "ERR":
				break;
			}
		}
		else if ((string)data["cmd"] == "receipt_bonus" && State == DailyState.SEND_RECEIPT)
		{
			string r_transactionId = (string)data["transactionId"];
			switch ((string)data["status"])
			{
			case "OK":
				// The stored receipt is removed only after the server confirms it.
				Controller.receipts.RemoveByTransactionId(r_transactionId);
				Controller.SaveReceipts();
				multiple = (int)data["mult"];
				spinCount = data["wins"].Count;
				spinWins = new int[data["wins"].Count];
				for (int i = 0; i < data["wins"].Count; i++)
				{
					spinWins[i] = (int)data["wins"][i];
				}
				// The purchased reward is added to the earlier total rather than replacing it.
				totalWin += (int)data["reward"];
				showRowBonus = false;
				// Switching to SPIN stops the timeout before the replayed spins start.
				State = DailyState.SPIN;
				ParentAdvanced.DoGlobalEvent(this, "on_show_slotmachine", spinWins[spinWins.Length - spinCount], multiple);
				ParentAdvanced.DoGlobalEvent(this, "on_refresh_spincount", spinCount.ToString());
				ParentAdvanced.DoGlobalEvent(this, "on_spin", (spinCount - 1).ToString());
				break;
			case "ERR":
				string r_msg = (string)data["msg"];
				// Only these two messages drop the stored receipt. For any other error it stays
				// saved in the receipt list.
				if (r_msg == "Not valid receipt" || r_msg == "Invalid signature")
				{
					Controller.receipts.RemoveByTransactionId(r_transactionId);
					Controller.SaveReceipts();
				}
				State = DailyState.IDLE;
				ParentAdvanced.DoGlobalEvent(this, "on_refresh_dailybonus_buttons", true);
				break;
			}
		}
		else if ((string)data["cmd"] == "receipt" && State == DailyState.SEND_RECEIPT)
		{
			string r_transactionId = (string)data["transactionId"];
			switch ((string)data["status"])
			{
			case "ERR":
				string r_msg = (string)data["msg"];
				if (r_msg == "Not valid receipt" || r_msg == "Invalid signature")
				{
					Controller.receipts.RemoveByTransactionId(r_transactionId);
					Controller.SaveReceipts();
				}
				State = DailyState.IDLE;
				ParentAdvanced.DoGlobalEvent(this, "on_refresh_dailybonus_buttons", true);
				break;
			}
		}
	}

	/// <summary>
	/// In GET_BONUS and SEND_RECEIPT, starts a 10-second timeout from zero. ERROR switches to the
	/// lobby with no arguments, and every other state stops the timer.
	/// </summary>
	private void RefreshState()
	{
		switch(State)
		{
		case DailyState.GET_BONUS:
		case DailyState.SEND_RECEIPT:
			timerCount = 10f;
			df = 0;
			startTimer = true;
			break;
		case DailyState.ERROR:
			Controller.SetActiveLogic("Lobby", new object[] { });
			break;
		default:
			df = 0;
			startTimer = false;
			break;
		}
	}

	/// <summary>
	/// Acts only in the two waiting states. ERROR is set through the property, so RefreshState
	/// performs the lobby switch.
	/// </summary>
	private void TimerIsOver()
	{
		switch(State)
		{
		case DailyState.GET_BONUS:
		case DailyState.SEND_RECEIPT:
			df = 0;
			startTimer = false;
			State = DailyState.ERROR;
			break;
		}
	}
	#endregion
}
