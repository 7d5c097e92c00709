// Stand-in for the game server's social account binding: "unbind" drops the social account that the
// check-in ("init" with acc_type, acc_id) bound to the player.
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class Social
	{
		public static JObject Unbind(PlayerRecord player)
		{
			player.AccType = 0;
			player.AccId = string.Empty;
			return HttpApi.Ok("unbind");
		}
	}
}
