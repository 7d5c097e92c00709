/*
 * Builds the local player's widget set and keeps it in step with server profile updates. The
 * constructor first wipes saved widget state if the stored build version differs from
 * MainSettings.gameVersionCode. It then creates each widget either from its saved JSON in
 * PlayerPrefs or from defaults. Refresh later routes each changed profile property to the matching
 * widget's Do command. PlayerPrefs keys are "saved_" plus the widget name, so the names used in
 * SetupWidgets must match the keys cleared in CleanProfileData.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ru.evrevex.spades.models;
using Newtonsoft.Json;
using UnityEngine;

public class SelfPlayer : Player
{

    public SelfPlayer(String name, String avatar) : base(name, avatar, PlayerTypes.SELF)
    {
        // The wipe must run before SetupWidgets, or the widgets would be rebuilt from state saved
        // by a different build.
        CleanProfileData();
        SetupWidgets();
    }

    private void CleanProfileData()
    {
        // On first run the key is missing and "0" comes back, so the wipe runs unless
        // gameVersionCode is also "0".
        var saved_bundle_version = PlayerPrefs.GetString("saved_bundle_version", "0");
        if (MainSettings.gameVersionCode.Equals(saved_bundle_version) == false)
        {
            Debug.LogError("CLEAN PROFILE's DATA");
            //CleanPrefs
            PlayerPrefs.SetString("saved_bundle_version", MainSettings.gameVersionCode);
            // Each Set helper treats an empty string as no saved state, so these widgets fall back
            // to their defaults. ADD_FRIEND has no key here because it is never loaded from
            // PlayerPrefs.
            PlayerPrefs.SetString("saved_BALANCE_COINS", string.Empty);
            PlayerPrefs.SetString("saved_BALANCE_DIAMONDS", string.Empty);
            PlayerPrefs.SetString("saved_LEVEL", string.Empty);
            PlayerPrefs.SetString("saved_TOP_RING", string.Empty);
            PlayerPrefs.SetString("saved_STATISTICS_LOCAL", string.Empty);
            PlayerPrefs.SetString("saved_STATISTICS_ONLINE", string.Empty);
            PlayerPrefs.SetString("saved_MY_GIFTS", string.Empty);
            PlayerPrefs.SetString("saved_SEND_GIFTS", string.Empty);
            PlayerPrefs.SetString("saved_ITEM_COLLECTIONS", string.Empty);
            PlayerPrefs.SetString("saved_REWARD_RINGS", string.Empty);
            PlayerPrefs.SetString("saved_REWARD_CUPS", string.Empty);
        }
    }

    private void SetupWidgets()
    {
        // Replaces any existing widget map; Dictionary.Add would throw if a widget type were
        // listed twice.
        this.Widgets = new Dictionary<ru.evrevex.spades.models.WidgetTypes, ru.evrevex.spades.models.IWidget>();

        // The counts 500 and 10 apply only when no saved balance exists; a saved balance keeps its
        // own value.
        Widgets.Add(WidgetTypes.BALANCE_COINS, SetBalance("BALANCE_COINS", 500));
        Widgets.Add(WidgetTypes.BALANCE_DIAMONDS, SetBalance("BALANCE_DIAMONDS", 10));
        Widgets.Add(WidgetTypes.LEVEL, SetLevel("LEVEL"));
        Widgets.Add(WidgetTypes.TOP_RING, SetTopRing("TOP_RING"));
        Widgets.Add(WidgetTypes.STATISTICS_LOCAL, SetStatistics("STATISTICS_LOCAL"));
        Widgets.Add(WidgetTypes.STATISTICS_ONLINE, SetStatistics("STATISTICS_ONLINE"));
        Widgets.Add(WidgetTypes.MY_GIFTS, SetMyGifts("MY_GIFTS"));
        Widgets.Add(WidgetTypes.SEND_GIFTS, SetSendGifts("SEND_GIFTS"));
        // Always created fresh with the display flag off; its state isn't restored from
        // PlayerPrefs.
        Widgets.Add(WidgetTypes.ADD_FRIEND, new AddFriendWidget("ADD_FRIEND", false));
        Widgets.Add(WidgetTypes.ITEM_COLLECTIONS, SetItemCollections("ITEM_COLLECTIONS"));
        Widgets.Add(WidgetTypes.REWARD_RINGS, SetRewards("REWARD_RINGS"));
        // Cups use the same RewardsWidget type and seed as rings, so a cups payload is matched
        // against the ring keys.
        Widgets.Add(WidgetTypes.REWARD_CUPS, SetRewards("REWARD_CUPS"));

    }

    /// <summary>
    /// Every Set helper follows the same pattern: non-empty JSON under "saved_" plus the name is
    /// deserialized with Json.NET into the concrete widget type, and otherwise a new widget is
    /// built. Example: an empty "saved_BALANCE_COINS" gives a BalanceWidget with count 500.
    /// </summary>
    private IWidget SetBalance(String name, int count)
    {
        var values = PlayerPrefs.GetString("saved_" + name, string.Empty);
        if (values.Length > 0)
        {
            return JsonConvert.DeserializeObject<BalanceWidget>(values);
        }
        return new BalanceWidget(name, count);
    }

    private IWidget SetLevel(String name)
    {
        var values = PlayerPrefs.GetString("saved_" + name, string.Empty);
        if (values.Length > 0)
        {
            return JsonConvert.DeserializeObject<LevelWidget>(values);
        }
        return new LevelWidget(name);
    }

    private IWidget SetTopRing(String name)
    {
        var values = PlayerPrefs.GetString("saved_" + name, string.Empty);
        if (values.Length > 0)
        {
            return JsonConvert.DeserializeObject<TopRingWidget>(values);
        }
        return new TopRingWidget(name, true);
    }

    private IWidget SetStatistics(String name)
    {
        var values = PlayerPrefs.GetString("saved_" + name, string.Empty);
        if (values.Length > 0)
        {
            return JsonConvert.DeserializeObject<StatisticsWidget>(values);
        }
        return new StatisticsWidget(name, true);
    }

    private IWidget SetMyGifts(String name)
    {
        var values = PlayerPrefs.GetString("saved_" + name, string.Empty);
        if (values.Length > 0)
        {
            return JsonConvert.DeserializeObject<MyGiftsWidget>(values);
        }
        return new MyGiftsWidget(name);
    }

    private IWidget SetSendGifts(String name)
    {
        var values = PlayerPrefs.GetString("saved_" + name, string.Empty);
        if (values.Length > 0)
        {
            return JsonConvert.DeserializeObject<SendGiftsWidget>(values);
        }
        return new SendGiftsWidget(name, true);
    }

    private IWidget SetItemCollections(String name)
    {
        var values = PlayerPrefs.GetString("saved_" + name, string.Empty);
        if (values.Length > 0)
        {
            return JsonConvert.DeserializeObject<ItemCollectionsWidget>(values);
        }
        return new ItemCollectionsWidget(name);
    }

    private IWidget SetRewards(String name)
    {
        var values = PlayerPrefs.GetString("saved_" + name, string.Empty);
        if (values.Length > 0)
        {
            return JsonConvert.DeserializeObject<RewardsWidget>(values);
        }
        return new RewardsWidget(name);
    }

    public override void Refresh(params object[] args) //Hashtable profileProperties, List<string> changes
    {
        // args[0] is the full property table and args[1] the names that changed. Only those names
        // are applied and unknown ones are skipped. Values must be boxed with exactly the types
        // cast below, or the cast throws.
        Hashtable profileProperties = (Hashtable)args[0];
        List<string> changes = (List<string>)args[1];
        foreach (string property in changes)
        {
            switch (property)
            {
                case "username": Name = (string)profileProperties["username"]; break;
                case "balance1": Widgets[WidgetTypes.BALANCE_COINS].Do("refresh", (int)profileProperties["balance1"]); break;
                case "balance2": Widgets[WidgetTypes.BALANCE_DIAMONDS].Do("refresh", (int)profileProperties["balance2"]); break;
                // The LevelWidget stores this value as points and derives the level from it.
                case "exp": Widgets[WidgetTypes.LEVEL].Do("refresh", (int)profileProperties["exp"]); break;
                case "stats": Widgets[WidgetTypes.STATISTICS_ONLINE].Do("refresh_online", (Hashtable)profileProperties["stats"]); break;
                case "rewards":
                    // Rings and cups come from nested tables under "rewards". TOP_RING is
                    // refreshed last because it reads TopRewardName, which the ring widget
                    // recomputes during its own refresh.
                    Widgets[WidgetTypes.REWARD_RINGS].Do("refresh", (Hashtable)((Hashtable)profileProperties["rewards"])["rings"]);
                    Widgets[WidgetTypes.REWARD_CUPS].Do("refresh", (Hashtable)((Hashtable)profileProperties["rewards"])["cups"]);
                    Widgets[WidgetTypes.TOP_RING].Do("refresh", ((RewardsWidget)Widgets[WidgetTypes.REWARD_RINGS]).TopRewardName);
                    break;
                case "gifts": Widgets[WidgetTypes.MY_GIFTS].Do("refresh", (Hashtable[])profileProperties["gifts"]); break;
                case "collectionItems": Widgets[WidgetTypes.ITEM_COLLECTIONS].Do("refresh", (Hashtable[])profileProperties["collectionItems"]); break;
            }
        }
    }
}
