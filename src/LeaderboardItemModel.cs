/// <summary>
/// Plain leaderboard row holding place, id, score, nickname, url, level and an ItsMe flag. The full
/// constructor turns the raw experience value into a level through MyXpController, so that
/// singleton must exist before construction.
/// </summary>
public class LeaderboardItemModel
{
    public int Place;

    public int Id;

    public int Score;

    public string Nickname;

    public string Url;

    public int Level;

    public bool ItsMe;

    public LeaderboardItemModel()
        : base()
    {
    }

    public LeaderboardItemModel(int _id, int _place, int _score, string _nickname, string _url, int _exp, bool _itsMe = false)
        : base()
    {
        Id = _id;
        Place = _place;
        Score = _score;
        Nickname = _nickname;
        Url = _url;
        Level = MyXpController.Instance.XpToLvl(_exp);
        ItsMe = _itsMe;
    }
}
