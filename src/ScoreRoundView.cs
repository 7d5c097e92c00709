/*
 * Fills a four-seat round score table: names, levels and avatars, each player's bid, taken and
 * bonus, team totals, and the hand caption. The local Photon player's ID picks the seat, with -1
 * counted as 4. The seat and MainSettings.NewIndexTranslator decide which source entry lands in
 * each row. Compared with even seats, odd seats swap rows in pairs (0 with 1, 2 with 3). Static
 * labels are localized in Start, using each Text object's name as its key.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades.models;
using ru.evrevex.spades;

public class ScoreRoundView : MonoBehaviour {
    public Image[] avatars;
    public Text[] names;
    public Text[] levels;
    public GameObject[] levelObj;

    public Text currentIndexStat;
    public Button[] buttons;

    public Text[] totalBag;
    public Text[] totalPoints;

    public Text[] player1Stats;
    public Text[] player2Stats;
    public Text[] player3Stats;
    public Text[] player4Stats;

    public Text[] redTeamSumStats;
    public Text[] blueTeamSumStats;

    public Text[] textObjects;

    void Start()
    {
        Localization();
    }


    public void SetPlayers(Sprite[] _avatars, string[] _names, int[] _levels)
    {
        Debug.Log("PhotonNetwork.player.ID >> " + PhotonNetwork.player.ID);
        // ID -1 is counted as seat 4, so the branches below still match.
        int seat = PhotonNetwork.player.ID == -1 ? 4 : PhotonNetwork.player.ID;
        // Names and levels pass indices 1 to 4 to the translator, while avatars pass 0 to 3; all
        // three results are read by positions 0 to 3 below.
        string[] playerNames = new string[]
        {
            _names[MainSettings.NewIndexTranslator(1, seat)],
            _names[MainSettings.NewIndexTranslator(2, seat)],
            _names[MainSettings.NewIndexTranslator(3, seat)],
            _names[MainSettings.NewIndexTranslator(4, seat)],
        };

        int[] playerLevels = new int[]
        {
            _levels[MainSettings.NewIndexTranslator(1, seat)],
            _levels[MainSettings.NewIndexTranslator(2, seat)],
            _levels[MainSettings.NewIndexTranslator(3, seat)],
            _levels[MainSettings.NewIndexTranslator(4, seat)],
        };

        Sprite[] _spr = new Sprite[]
        {
            _avatars[MainSettings.NewIndexTranslator(0, seat)],
            _avatars[MainSettings.NewIndexTranslator(1, seat)],
            _avatars[MainSettings.NewIndexTranslator(2, seat)],
            _avatars[MainSettings.NewIndexTranslator(3, seat)],
        };

        // Seats 1 and 3 take the translated entries in the order 1, 0, 3, 2, and seats 2 and 4
        // take them in order; any other seat leaves names, levels and avatars unchanged.
        switch (seat)
        {
            case 1:
            case 3:
                {
                    names[0].text = playerNames[1];
                    SetLevel(0, playerLevels[1]);
                    avatars[0].sprite = SetAvatar(_spr, 1);

                    names[1].text = playerNames[0];
                    SetLevel(1, playerLevels[0]);
                    avatars[1].sprite = SetAvatar(_spr, 0);

                    names[2].text = playerNames[3];
                    SetLevel(2, playerLevels[3]);
                    avatars[2].sprite = SetAvatar(_spr, 3);

                    names[3].text = playerNames[2];
                    SetLevel(3, playerLevels[2]);
                    avatars[3].sprite = SetAvatar(_spr, 2);
                    break;
                }
            case 2:
            case 4:
                {
                    names[0].text = playerNames[0];
                    SetLevel(0, playerLevels[0]);
                    avatars[0].sprite = SetAvatar(_spr, 0);

                    names[1].text = playerNames[1];
                    SetLevel(1, playerLevels[1]);
                    avatars[1].sprite = SetAvatar(_spr, 1);

                    names[2].text = playerNames[2];
                    SetLevel(2, playerLevels[2]);                    
                    avatars[2].sprite = SetAvatar(_spr, 2);

                    names[3].text = playerNames[3];
                    SetLevel(3, playerLevels[3]);                        
                    avatars[3].sprite = SetAvatar(_spr, 3);
                    break;
                }
        }
    }

    /// <summary>
    /// A level of -1 hides that row's level object; any other value shows it with the number.
    /// </summary>
    void SetLevel(int index, int lvl) {
        if (lvl == -1)
        {
            levelObj[index].SetActive(false);
        }
        else {
            levelObj[index].SetActive(true);
            levels[index].text = lvl.ToString();
        }
    }

    Sprite SetAvatar(Sprite[] _avatars, int _index) {
        return _avatars[_index];               
    }

    public void ShowScoreRound(ScoreRoundInfo sri, int currentIndex, int count)
    {
        int seat = PhotonNetwork.player.ID == -1 ? 4 : PhotonNetwork.player.ID;

        // The pieces are joined with no added spaces, so any spacing must come from the localized
        // strings; currentIndex 0 and count 5 give HAND text, "1", OF text, "5".
        currentIndexStat.text = TextManager.GetString("HAND") + (currentIndex + 1) + TextManager.GetString("OF") + count;

        totalPoints[0].text = sri.team1_score.ToString();
        totalPoints[1].text = sri.team2_score.ToString();

        totalBag[0].text = sri.team1_bags.ToString();
        totalBag[1].text = sri.team2_bags.ToString();

        // A bid of -1 is shown as "00"; taken and bonus values are shown as they are.
        string[] bid = new string[] { sri.player1_bid == -1 ? "00" : sri.player1_bid.ToString(),
                                        sri.player2_bid == -1 ? "00" : sri.player2_bid.ToString(),
                                        sri.player3_bid == -1 ? "00" : sri.player3_bid.ToString(),
                                        sri.player4_bid == -1 ? "00" : sri.player4_bid.ToString()};

        string[] taken = new string[] { sri.player1_taken.ToString(), sri.player2_taken.ToString(), sri.player3_taken.ToString(), sri.player4_taken.ToString() };
        string[] bonus = new string[] { sri.player1_bonus.ToString(), sri.player2_bonus.ToString(), sri.player3_bonus.ToString(), sri.player4_bonus.ToString() };

        // For even seats, row k takes bid and taken at translated index k and player k+1's bonus
        // directly. Odd seats pair rows with translated 1, 0, 3, 2 and the bonuses of players 2,
        // 1, 4, 3.
        if (seat == 2 || seat == 4)
        {
            player1Stats[0].text = bid[MainSettings.NewIndexTranslator(0, seat)];
            player1Stats[1].text = taken[MainSettings.NewIndexTranslator(0, seat)];
            player1Stats[2].text = sri.player1_bonus.ToString();

            player2Stats[0].text = bid[MainSettings.NewIndexTranslator(1, seat)];
            player2Stats[1].text = taken[MainSettings.NewIndexTranslator(1, seat)];
            player2Stats[2].text = sri.player2_bonus.ToString();

            player3Stats[0].text = bid[MainSettings.NewIndexTranslator(2, seat)];
            player3Stats[1].text = taken[MainSettings.NewIndexTranslator(2, seat)];
            player3Stats[2].text = sri.player3_bonus.ToString();

            player4Stats[0].text = bid[MainSettings.NewIndexTranslator(3, seat)];
            player4Stats[1].text = taken[MainSettings.NewIndexTranslator(3, seat)];
            player4Stats[2].text = sri.player4_bonus.ToString();
        }
        else if (seat == 1 || seat == 3)
        {
            player1Stats[0].text = bid[MainSettings.NewIndexTranslator(1, seat)];
            player1Stats[1].text = taken[MainSettings.NewIndexTranslator(1, seat)];
            player1Stats[2].text = sri.player2_bonus.ToString();

            player2Stats[0].text = bid[MainSettings.NewIndexTranslator(0, seat)];
            player2Stats[1].text = taken[MainSettings.NewIndexTranslator(0, seat)];
            player2Stats[2].text = sri.player1_bonus.ToString();

            player3Stats[0].text = bid[MainSettings.NewIndexTranslator(3, seat)];
            player3Stats[1].text = taken[MainSettings.NewIndexTranslator(3, seat)];
            player3Stats[2].text = sri.player4_bonus.ToString();

            player4Stats[0].text = bid[MainSettings.NewIndexTranslator(2, seat)];
            player4Stats[1].text = taken[MainSettings.NewIndexTranslator(2, seat)];
            player4Stats[2].text = sri.player3_bonus.ToString();

        }


        // Team one is players 1 and 3. A bid of -1 counts as 0, and the third column is tricks
        // taken beyond the bid, clamped at 0. Example: bids 4 and 3 with 9 taken give 2, while 6
        // taken gives 0.
        int dif = 0;
        int bidSum = (sri.player1_bid == -1 ? 0 : sri.player1_bid) + (sri.player3_bid == -1 ? 0 : sri.player3_bid);
        int takenSum = sri.player1_taken + sri.player3_taken;

        // Column layout: 0 bid sum, 1 taken sum, 2 taken beyond bid, 3 bonus sum (set below), 4
        // round points, 5 ten-bag penalty.
        redTeamSumStats[0].text = bidSum.ToString();
        redTeamSumStats[1].text = takenSum.ToString();
        dif = takenSum - bidSum;
        if (dif < 0) dif = 0;
        redTeamSumStats[2].text = dif.ToString();
        redTeamSumStats[4].text = sri.team1_round_points.ToString();
        redTeamSumStats[5].text = sri.team1_10bag_penalty.ToString();

      

        // Team two uses players 2 and 4 and the team2 fields, with the same columns and clamping.
        bidSum = (sri.player2_bid == -1 ? 0 : sri.player2_bid) + (sri.player4_bid == -1? 0 : sri.player4_bid);
        takenSum = sri.player2_taken + sri.player4_taken;

        blueTeamSumStats[0].text = bidSum.ToString();
        blueTeamSumStats[1].text = takenSum.ToString();
        dif = takenSum - bidSum;
        if (dif < 0) dif = 0;
        blueTeamSumStats[2].text = dif.ToString();
        blueTeamSumStats[4].text = sri.team2_round_points.ToString();
        blueTeamSumStats[5].text = sri.team2_10bag_penalty.ToString();

        // Like the sums above, red is team one's bonus sum and blue team two's; any other seat
        // value leaves index 3 unchanged.
        switch (seat)
        {
            case 1:
            case 3:
            case 2:
            case 4:
                redTeamSumStats[3].text = (sri.player1_bonus + sri.player3_bonus).ToString();
                blueTeamSumStats[3].text = (sri.player2_bonus + sri.player4_bonus).ToString();
                break;
        }

    }

    /// <summary>
    /// buttons[0] follows isLeftActive and buttons[1] follows isRightActive; disabled buttons stay
    /// visible but cannot be clicked.
    /// </summary>
    public void SetButtonsActive(bool isLeftActive, bool isRightActive)
    {
        buttons[0].interactable = isLeftActive;
        buttons[1].interactable = isRightActive;
    }

    /// <summary>
    /// Runs from Start and can be called again; null entries are skipped, and each text becomes
    /// TextManager's string for its GameObject's name.
    /// </summary>
    public void Localization()
    {
        foreach (var item in textObjects)
        {
            if (item != null)
            {
                string key = item.name;
                item.text = TextManager.GetString(key);
            }
        }
    }
}
