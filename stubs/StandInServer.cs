// The stand-in services' line to the stand-in game server (not a vendor API): the ad service's reward
// callback and the push service's deliveries both live in that server, behind its HTTP API.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

internal static class StandInServer
{
	static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

	/// <summary>
	/// A JSON-RPC call to GINRUMMY_HOST:GINRUMMY_PORT (default 127.0.0.1:3000), read on every call: a
	/// test's next game may use another server. Its "result".
	/// </summary>
	public static async Task<JToken> Call(string method, JObject parameters)
	{
		string url = "http://" + (Environment.GetEnvironmentVariable("GINRUMMY_HOST") ?? "127.0.0.1") + ":"
			+ (Environment.GetEnvironmentVariable("GINRUMMY_PORT") ?? "3000") + "/";
		var body = new JObject { { "jsonrpc", "2.0" }, { "method", method }, { "id", 1 }, { "params", parameters } };
		using (var response = await http.PostAsync(url, new StringContent(body.ToString(), Encoding.UTF8, "application/json")))
		{
			response.EnsureSuccessStatusCode();
			return JObject.Parse(await response.Content.ReadAsStringAsync())["result"];
		}
	}
}
