/*
 * Data holder for the outcome of a knock in a two-player game. It records who knocked, the knock
 * type, each player's melds, deadwood cards, deadwood counts, round points and game scores, plus
 * layoff cards. It has no logic: every member is a settable auto-property, and the list properties
 * stay null until assigned.
 */
using System.Collections.Generic;
namespace ru.evrevex.spades.models
{
    public class KnockResponse
    {
        public int knocker_id
        {
            get;
            set;
        }

        public string knock_type
        {
            get;
            set;
        }

        /// <summary>
        /// Each inner list of Card is one meld.
        /// </summary>
        public List<List<Card>> player1_melds
        {
            get;
            set;
        }

        public List<List<Card>> player2_melds
        {
            get;
            set;
        }

        /// <summary>
        /// Deadwood and layoff cards are held as strings, unlike the Card objects used for melds.
        /// </summary>
        public List<string> player1_deadwood_cards
        {
            get;
            set;
        }

        public List<string> player2_deadwood_cards
        {
            get;
            set;
        }

        public List<string> layoff_cards
        {
            get;
            set;
        }

        public int player1_deadwood_count
        {
            get;
            set;
        }

        public int player2_deadwood_count
        {
            get;
            set;
        }

        public int player1_round_points
        {
            get;
            set;
        }

        public int player2_round_points
        {
            get;
            set;
        }

        public int player1_game_score
        {
            get;
            set;
        }

        public int player2_game_score
        {
            get;
            set;
        }
    }
}
