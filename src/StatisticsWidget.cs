/*
 * Keeps game statistics as a dictionary of named entries, each holding a numeric count and the
 * display text derived from it. Do dispatches on its first argument. "refresh_local" adds one to a
 * single counter, while "refresh_online" overwrites the counters from a Photon Hashtable. Both
 * paths then recompute the success rate from games won over games played and persist the whole
 * widget through Save.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ru.evrevex.spades.models;
using ru.evrevex.providers.network;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class StatisticsWidget : Widget
{
    /// <summary>
    /// Each key equals its entry's title. statistics_last_games holds its value only in text (count
    /// -1); the other entries keep count and text in step.
    /// </summary>
    public Dictionary<string, StatisticsItem> items;

    public StatisticsWidget() {}
    public StatisticsWidget(string name, bool saveEnable = true) : base(name, saveEnable) {
        items = new Dictionary<string, StatisticsItem>();
        items.Add("statistics_last_games", new StatisticsItem("statistics_last_games", string.Empty, true));
        items.Add("statistics_game_played", new StatisticsItem("statistics_game_played", 0, true));
        items.Add("statistics_game_won", new StatisticsItem("statistics_game_won", 0, true));
        items.Add("statistics_success_rate", new StatisticsItem("statistics_success_rate", 0, true));
        items.Add("statistics_gin", new StatisticsItem("statistics_gin", 0, true));
        items.Add("statistics_knock", new StatisticsItem("statistics_knock", 0, true));
        items.Add("statistics_undercut", new StatisticsItem("statistics_undercut", 0, true));
    }

    /// <summary>
    /// args[0] selects the action and args[1] is its payload; any other action string is ignored,
    /// and a payload of the wrong type throws InvalidCastException.
    /// </summary>
    public override void Do(params object[] args) {
        switch ((string)args[0]) {
            case "refresh_local": RefreshStatLocal((string)args[1]); break;
            case "refresh_online": RefreshStatOnline((Hashtable)args[1]); break;
        }
    }

    /// <summary>
    /// nameItem must be an existing key, or the indexer throws KeyNotFoundException.
    /// </summary>
    void RefreshStatLocal(string nameItem) {
        items[nameItem].count += 1;
        items[nameItem].text = items[nameItem].count.ToString();

        // This guard avoids dividing by zero; with no games played, the rate's count is left as it
        // is and only its text is reset.
        if (items["statistics_game_played"].count > 0) {
            // count is a float, so this is real division: 3 won of 4 played gives 0.75 * 100 = 75
            // and the text "75%".
            items["statistics_success_rate"].count = (items["statistics_game_won"].count / items["statistics_game_played"].count) * 100;
            items["statistics_success_rate"].text = Math.Round((double)items["statistics_success_rate"].count, 1) + "%";
        } else {
            items["statistics_success_rate"].text = "0%";
        }

        Save();
    }

    void RefreshStatOnline(Hashtable stats) {
        bool[] last;
        string tmpLast = string.Empty;

        // last_games is accepted either as a JArray or as a bool array; any other type fails the
        // bool[] cast and throws.
        if (stats["last_games"].GetType() == typeof(JArray)) {
            int count = ((JArray)stats["last_games"]).Count;
            last = new bool[count];
            for (int i = 0; i < ((JArray)stats["last_games"]).Count; i++) {
                last[i] = (bool)((JArray)stats["last_games"])[i];
            }
        } else {
            last = (bool[])stats["last_games"];
        }

        // Encodes the results as a 0/1 string, so true, false, true becomes "101".
        for (int i = 0; i < last.Length; i++) {
            if (last[i] == true) {
                tmpLast += "1";
            } else {
                tmpLast += "0";
            }
        }


        items["statistics_last_games"].text = tmpLast;

        // Each counter is parsed as an int from its string form, so a non-integer value throws
        // FormatException; the result is then widened to float for storage.
        items["statistics_game_played"].count = (int.Parse(stats["games"].ToString())) * 1f;
        items["statistics_game_played"].text = items["statistics_game_played"].count.ToString();

        items["statistics_game_won"].count = (int.Parse(stats["wins"].ToString())) * 1f;
        items["statistics_game_won"].text = items["statistics_game_won"].count.ToString();

        items["statistics_gin"].count = (int.Parse(stats["gin"].ToString())) * 1f;
        items["statistics_gin"].text = items["statistics_gin"].count.ToString();

        items["statistics_knock"].count = (int.Parse(stats["knock"].ToString())) * 1f;
        items["statistics_knock"].text = items["statistics_knock"].count.ToString();

        items["statistics_undercut"].count = (int.Parse(stats["undercut"].ToString())) * 1f;
        items["statistics_undercut"].text = items["statistics_undercut"].count.ToString();

        if (items["statistics_game_played"].count > 0) {
            items["statistics_success_rate"].count = (items["statistics_game_won"].count / items["statistics_game_played"].count) * 100;
            items["statistics_success_rate"].text = Math.Round((double)items["statistics_success_rate"].count, 1) + "%";
        } else {
            items["statistics_success_rate"].text = "0%";
        }


        Save();
    }
}

public class StatisticsItem
{
    public StatisticsItem() { }

    public StatisticsItem(string title, float count, bool isDisplay) {
        this.title = title;
        this.count = count;
        this.text = count.ToString();
        this.isDisplay = isDisplay;
    }

    public StatisticsItem(string title, string text, bool isDisplay) {
        this.title = title;
        this.count = -1;
        this.text = text;
        this.isDisplay = isDisplay;
    }

    public string title { get; set; }
    public float count { get; set; }
    public string text { get; set; }
    public bool isDisplay { get; set; }
}
