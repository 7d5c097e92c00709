/// <summary>
/// The answer to a friend request mail, sent by FriendshipMailCmd as its int value.
/// </summary>
public enum FriendshipStateType {
	CONFIRMED,
	REJECTED,
	BLOCKED
}
