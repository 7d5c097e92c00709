/// <summary>
/// How the player signed in; stored and sent as an int, so Custom (no social account) is 0.
/// </summary>
public enum AuthType
{
	Custom,
	Facebook
}
