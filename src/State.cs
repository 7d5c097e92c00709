/// <summary>
/// A game's state in the server's sync snapshot, sent as a byte.
/// </summary>
public enum State : byte
{
	DRAW,
	DISCARD,
	KNOCK,
	GAMESCORE
}
