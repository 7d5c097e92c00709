/*
 * Property-only containers for score data with no behavior; every property is a public int that
 * starts at 0 and is set from outside. ScoreRoundResponse sits in the global namespace, while
 * Round, ScoreBookResponse and ScoreRoundInfo sit in ru.evrevex.spades.models.
 */
using ru.evrevex.spades;
using Stores;

/// <summary>
/// Team-level values for team1 and team2 (score, bags, round points and 10-bag penalty), plus a
/// bonus for each of player1 to player4.
/// </summary>
public class ScoreRoundResponse
{
    public ScoreRoundResponse()
    {

    }

    public int team1_score { get; set; }
    public int team2_score { get; set; }
    public int team1_bags { get; set; }
    public int team2_bags { get; set; }

    public int player1_bonus { get; set; }
    public int player2_bonus { get; set; }
    public int player3_bonus { get; set; }
    public int player4_bonus { get; set; }

    public int team1_round_points { get; set; }
    public int team2_round_points { get; set; }
    public int team1_10bag_penalty { get; set; }
    public int team2_10bag_penalty { get; set; }
}

namespace ru.evrevex.spades.models
{
    public class Round
    {
        public Round()
        {

        }

        public int turn_number { get; set; }
        public int knocker_id { get; set; }
        public int playerDeadwood { get; set; }
        public int playerSort { get; set; }
    }

    public class ScoreBookResponse
    {
        public ScoreBookResponse()
        {

        }
        public int winnerId { get; set; }
    }

    /// <summary>
    /// Bid, taken and bonus for each of player1 to player4, plus the same eight team fields as
    /// ScoreRoundResponse in a different order.
    /// </summary>
    public class ScoreRoundInfo
    {
        public ScoreRoundInfo()
        {

        }

        public int player1_bid { get; set; }
        public int player1_taken { get; set; }
        public int player1_bonus { get; set; }

        public int player2_bid { get; set; }
        public int player2_taken { get; set; }
        public int player2_bonus { get; set; }

        public int player3_bid { get; set; }
        public int player3_taken { get; set; }
        public int player3_bonus { get; set; }

        public int player4_bid { get; set; }
        public int player4_taken { get; set; }
        public int player4_bonus { get; set; }

        public int team1_round_points { get; set; }
        public int team2_round_points { get; set; }
        public int team1_10bag_penalty { get; set; }
        public int team2_10bag_penalty { get; set; }

        public int team1_score { get; set; }
        public int team1_bags { get; set; }
        public int team2_score { get; set; }
        public int team2_bags { get; set; }
    }
}
