/// <summary>
/// Plain data for one reward: display title, count, info text, reward strings, and whether
/// RewardsWidget reads a count for it from the server.
/// </summary>
public class RewardItem
{
    public RewardItem(string _title, int _count, string _info, string[] _rewards, bool _isDisplay)
    {
        this.title = _title;
        this.count = _count;
        this.info = _info;
        this.rewards = _rewards;
        this.isDisplay = _isDisplay;
    }

    public string title { get; set; }
    public int count { get; set; }
    public string info { get; set; }
    public string[] rewards { get; set; }
    public bool isDisplay { get; set; }
}
