using System;

namespace ru.evrevex.spades.models
{
    /// <summary>
    /// Match state. Seat numbers are 1 and 2.
    /// </summary>
    public class Game
    {
        public Guid id { get; set; }
        public GameTypes gameType { get; set; }
        public bool isStarted { get; set; }
        public int bet { get; set; }        
        /// <summary>
        ///     Номер раунда
        /// </summary>
        public int roundNumber { get; set; }
        public int points { get; set; }
        /// <summary>
        ///     ID сдающего
        /// </summary>
        public int dealer { get; set; }
        /// <summary>
        ///     ID ходящего
        /// </summary>
        public int leader { get; set; }
        /// <summary>
        /// Очки игрока 1
        /// </summary>
        public int player1_score { get; set; }
        /// <summary>
        /// Очки игрока 2
        /// </summary>
        public int player2_score { get; set; }
    }
}
