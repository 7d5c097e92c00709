/*
 * Models one playing card parsed from a short text id, with a rank, a suit and a point value.
 * Equality and hashing use rank and suit only, and the == and != operators follow the same rule
 * with null handling.
 */
using System;

namespace ru.evrevex.spades.models
{
    public class Card
    {
        #region Constructors

        public Card()
        {
        }

        public Card(int rank, string suit)
        {
            Suit = suit;
            Rank = rank;
        }

        /// <summary>
        /// The suit is the last character of a two- or three-character id, and the rest is the
        /// rank: "QS" gives S and 12, "10D" gives D and 10, "AH" gives rank 1. "0T" is checked
        /// first and gives rank 0 with suit T.
        /// </summary>
        public Card(string card)
        {
            CardId = card;
            if (card == "0T")
            {
                Suit = "T";
                Rank = 0;
            }
            else
            {
                Suit = card.Length == 3 ? card.Substring(2, 1) : card.Substring(1, 1);
                // Replace removes every occurrence of the suit text, so the rank is whatever is
                // left; a rank part that is not one of the listed letters must be numeric, or
                // Convert.ToInt32 throws.
                string temp = card.Replace(Suit, string.Empty);
                switch (temp)
                {
                    case "A":
                        Rank = 1;
                        break;
                    case "K":
                        Rank = 13;
                        break;
                    case "Q":
                        Rank = 12;
                        break;
                    case "J":
                        Rank = 11;
                        break;
                    default:
                        Rank = Convert.ToInt32(temp);
                        break;
                }
            }
        }

        #endregion

        #region Properties

        public int Rank { get; set; }
        public string Suit { get; set; }
        public string CardId { get; set; }

        /// <summary>
        /// Jacks, queens and kings score 10, and every other rank scores its own value, so an ace
        /// parsed from a string scores 1.
        /// </summary>
        public int Point
        {
            get
            {
                switch (Rank)
                {
                    case 11:
                    case 12:
                    case 13:
                        return 10;
                    default:
                        return Rank;
                }
            }
        }

        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            switch (Rank)
            {
                case 14:
                    return "A" + Suit;
                case 13:
                    return "K" + Suit;
                case 12:
                    return "Q" + Suit;
                case 11:
                    return "J" + Suit;
                default:
                    return Rank + Suit;
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Card)obj);
        }

        protected bool Equals(Card other)
        {
            if (ReferenceEquals(other, null))
                return ReferenceEquals(this, null);

            // CardId is not compared, so cards with the same rank and suit are equal whatever id
            // they were built from.
            return Rank == other.Rank && string.Equals(Suit, other.Suit);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash combines the same two fields Equals uses, so equal cards always hash
                // alike.
                return (Rank * 397) ^ (Suit != null ? Suit.GetHashCode() : 0);
            }
        }

        public static bool operator !=(Card card1, Card card2)
        {
            if (ReferenceEquals(card1, null))
                return !ReferenceEquals(card2, null);

            return !card1.Equals(card2);
        }

        public static bool operator ==(Card card1, Card card2)
        {
            if (ReferenceEquals(card1, null))
                return ReferenceEquals(card2, null);

            return card1.Equals(card2);
        }

        #endregion
    }
}
