/*
 * Tracks counts for a fixed set of rewards keyed by id, seeded with five ring entries. A "refresh"
 * command replaces the counts from a server hashtable, recomputes TopRewardName from the new
 * counts, then calls Save.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;

public class RewardsWidget : Widget
{
    public Dictionary<string, RewardItem> rewards;
    private string topRewardName = string.Empty;

    public RewardsWidget()
    {

    }

    public RewardsWidget(string name, bool saveEnable = true) : base(name, saveEnable)
    {
        // SelfPlayer builds both its ring and its cup widget with this constructor, so each starts
        // with these same five keys.
        rewards = new Dictionary<string, RewardItem>();
        rewards.Add("black_spades", new RewardItem("Black Spades Ring", 0, "Black spades", new string[] { "500_c", "20_e" }, true));
        rewards.Add("neon_blue", new RewardItem("Neon Blue Ring", 0, "Neon blue", new string[] { "10K_c", "20_e" }, true));
        rewards.Add("neon_red", new RewardItem("Neon Red Ring", 0, "Neon red", new string[] { "50K_c", "20_e" }, true));
        rewards.Add("cowboy", new RewardItem("Cowboy Ring", 0, "Cowboy rodeo", new string[] { "100K_c", "20_e" }, true));
        rewards.Add("xo", new RewardItem("XO Ring", 0, "XO", new string[] { "500K_c", "20_e" }, true));
    }

    public string TopRewardName
    {
        get { return topRewardName; }
        set { topRewardName = value; }
    }

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "refresh":
                Refresh((Hashtable)args[1]);
                SetTopReward();
                Save();
                break;
        }
    }

    private void Refresh(Hashtable values)
    {
        // Every count is reset to 0 first. Only entries marked isDisplay take a value, and only
        // when the hashtable has their key, so server keys not in the dictionary are ignored.
        foreach (KeyValuePair<string, RewardItem> item in rewards)
        {
            item.Value.count = 0;
            if (item.Value.isDisplay)
            {
                if (values.ContainsKey(item.Key))
                {
                    item.Value.count = int.Parse(values[item.Key].ToString());
                }
            }
        }
    }

    private void SetTopReward()
    {
        // The last entry enumerated with a positive count wins, and the name stays empty if none
        // is positive. Example: if only neon_blue has a count, at 3, the result is "neon_blue".
        topRewardName = string.Empty;
        foreach (KeyValuePair<string, RewardItem> item in rewards)
        {
            if (item.Value.count > 0)
            {
                topRewardName = item.Key;
            }
        }
    }
}
