/*
 * Chooses an avatar sprite for a player slot and hands it with the team value to that slot's view;
 * clicks on any slot are reported as "btn_player_cancel" with the slot's integer.
 */
using ru.evrevex.logic;
using UnityEngine;

public class GWF_PlayersController : GameComponentBase, IGameComponent
{
	public GWF_PlayerView[] players;
	public AvatarFactory avatarFactory;

	private void Start()
	{
		for (int i = 0; i < this.players.Length; i++) {
			this.players [i].OnClick += (args) => {
				this.OnResult(this, new LogicEventArgs("btn_player_cancel", new object[] {(int)args[0]}));
			};
		}
	}

	public void SetPlayer(params object[] args)
	{
		// The wrapped array holds the slot index, the team value, an avatar tag and, for unknown
		// tags, a sprite.
		args = args [0] as object[];

		int i = (int)args[0];
		int t = (int)args[1];

		Sprite s = null;

		// For "default", team 0 slots 1 or 3 get friendsDefaultAvatar[0], slots 0 or 2 get [1],
		// and team 1 gets [2]; "extra" leaves the sprite null.
		switch ((string)args [2]) {
		case "self":
			s = this.avatarFactory.selfAvatar;
			break;
		case "default":
			switch (t) {
			case 0:
				if (i == 1 || i == 3) {
					s = this.avatarFactory.friendsDefaultAvatar[0];
				} else if (i == 0 || i == 2) {
					s = this.avatarFactory.friendsDefaultAvatar[1];
				}
				break;
			case 1:
				s = this.avatarFactory.friendsDefaultAvatar[2];
				break;
			}
			break;
		case "extra":
			break;
		default:
			s = (Sprite)args[3];
			break;
		}

		this.players [i].SetPlayer (t, s);
	}

	public override event DLogicEvent OnResult;
}
