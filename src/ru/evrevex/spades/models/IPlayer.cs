using System.Collections.Generic;

namespace ru.evrevex.spades.models
{
	public interface IPlayer
	{
		string Name { get; set; }

		string Avatar { get; set; }

		PlayerTypes PlayerType { get; }

		Dictionary<WidgetTypes, IWidget> Widgets { get; }

		void Refresh(params object[] args);

		/// <summary>
		/// Server id of a player loaded by player_info (OfflinePlayer.id); 0 for any other player.
		/// </summary>
		int id
		{
			get
			{
				var offline = this as OfflinePlayer;
				return offline != null ? offline.id : 0;
			}
		}
	}
}
