namespace ru.evrevex.spades.models
{
	/// <summary>
	/// State of the current turn, saved with a single game (Json.NET).
	/// </summary>
	public class TurnLogicContainer
	{
		/// <summary>
		/// Where the player may draw from; sent to SpadesController.Draw and DrawLogic as an int.
		/// </summary>
		public enum DrawTargetEnum
		{
			/// <summary>The first turn: the discard pile only, or pass.</summary>
			DISCARD = 0,
			/// <summary>The stock only.</summary>
			STOCK = 1
		}

		/// <summary>Seat of the player on turn, 1 or 2.</summary>
		public int currentIndex;

		public DrawTargetEnum drawTarget;

		/// <summary>Id of the card drawn this turn.</summary>
		public string drawCard;

		public bool isStockCard;

		/// <summary>Id of the card suggested for the discard.</summary>
		public string discardCard;
	}
}
