/*
 * Bridges the logic controller's global events to the game server's HTTP API. Start finds the
 * GameMainLogic's controller and subscribes, and OnDestroy unsubscribes. Each request runs as a
 * coroutine that posts the JSON-RPC body, waits frame by frame for the HTTP task, parses the reply
 * with LitJson and passes it to the active logic's Do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;
using ru.evrevex.logic;

namespace ru.evrevex.providers.network
{
	/// <summary>
	/// Sends each on_afapi_request(name, params, method) to http://HOST:PORT/ as a JSON-RPC call and
	/// hands the reply to the active logic as response_jsonrpc, response_jsonrpc_rpcerror or
	/// response_jsonrpc_error.
	/// </summary>
	public class AFApiController : MonoBehaviour
	{
		/// <summary>
		/// One client is shared by every instance. A request taking over 10 seconds is cancelled
		/// and reaches Send as a cancelled task.
		/// </summary>
		private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		private ILogicControllerAdvanced controller;
		/// <summary>
		/// Incremented before each send, so the first request carries id 1.
		/// </summary>
		private int requestId = 0;

		void Start()
		{
			// A GameMainLogic must exist when Start runs, or this line throws.
			controller = (FindObjectOfType(typeof(GameMainLogic)) as GameMainLogic).Controller;
			controller.OnGlobalEvent += HandleOnGlobalEvent;
		}

		void OnDestroy()
		{
			if (controller != null)
			{
				controller.OnGlobalEvent -= HandleOnGlobalEvent;
			}
		}

		void HandleOnGlobalEvent(object sender, LogicEventArgs args)
		{
			if (args.EventName == "on_afapi_request")
			{
				// Each args slot must hold the type it is cast to, or the cast throws.
				StartCoroutine(Send((string)args[0], (Dictionary<string, object>)args[1], (string)args[2]));
			}
		}

		IEnumerator Send(string name, Dictionary<string, object> parameters, string method)
		{
			// A LitJson value (a store receipt) goes out as the JSON it holds.
			parameters = new Dictionary<string, object>(parameters);
			// Values are replaced inside the loop, so the keys are copied to a list first.
			foreach (var key in new List<string>(parameters.Keys))
			{
				if (parameters[key] is JsonData)
				{
					// JRaw is written verbatim, so a receipt holding {"a":1} nests as an object,
					// not as a quoted string.
					parameters[key] = new Newtonsoft.Json.Linq.JRaw(((JsonData)parameters[key]).ToJson());
				}
			}
			var body = JsonConvert.SerializeObject(new Dictionary<string, object> {
				{ "jsonrpc", "2.0" }, { "method", name }, { "params", parameters }, { "id", ++requestId }
			});
			var url = "http://" + MainSettings.HOST + ":" + MainSettings.PORT + "/";
			Task<string> task = Post(url, body);

			// The coroutine resumes on the main thread, so Reply and Do run there.
			while (!task.IsCompleted)
			{
				yield return null;
			}

			if (task.IsFaulted || task.IsCanceled)
			{
				// A cancelled task (the timeout) carries no Exception.
				var error = task.Exception != null ? task.Exception.GetBaseException().Message : "timeout";
				Debug.LogError("AFApi " + name + ": " + error);
				Reply("response_jsonrpc_error", error);
				yield break;
			}

			JsonData reply;
			try
			{
				reply = JsonMapper.ToObject(task.Result);
			}
			catch (Exception e)
			{
				Reply("response_jsonrpc_error", e.Message);
				yield break;
			}

			if (reply.Keys.Contains("error") && reply["error"] != null)
			{
				Reply("response_jsonrpc_rpcerror", reply["error"]);
			}
			else
			{
				Reply("response_jsonrpc", reply["result"]);
			}
		}

		static async Task<string> Post(string url, string body)
		{
			using (var response = await http.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")))
			{
				// A non-success status throws, and the reply ends as response_jsonrpc_error.
				response.EnsureSuccessStatusCode();
				return await response.Content.ReadAsStringAsync();
			}
		}

		void Reply(string name, object data)
		{
			// With no active logic, the reply is dropped.
			if (controller.Active != null)
			{
				controller.Active.Do(name, data);
			}
		}
	}
}
