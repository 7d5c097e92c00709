using System.Collections.Generic;

/// <summary>
/// Decks of card ids in the form Card parses: rank then suit letter (c, d, h, s), e.g. "Ah", "10s", "Qd".
/// </summary>
public static class DeckFactory
{
	private static readonly string[] ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
	private static readonly string[] suits = { "c", "d", "h", "s" };

	/// <summary>
	/// The 52 cards, unshuffled.
	/// </summary>
	public static List<string> CreateStringDeck()
	{
		var deck = new List<string>();
		foreach (var suit in suits)
		{
			foreach (var rank in ranks)
			{
				deck.Add(rank + suit);
			}
		}
		return deck;
	}

	/// <summary>
	/// 52 face-down "0T" placeholders: an online client knows only how many cards lie where.
	/// </summary>
	public static List<string> CreateOnlineStringDeck()
	{
		var deck = new List<string>();
		for (int i = 0; i < 52; i++)
		{
			deck.Add("0T");
		}
		return deck;
	}
}
