// Stand-in for Unity's UnityEngine.WWW: a real HTTP GET (System.Net.Http) started at construction;
// a coroutine may yield it until isDone.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool done;
		string _error;
		byte[] _bytes = new byte[0];

		public WWW(string url)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await http.GetAsync(url))
					{
						_bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e) { _error = e.Message; }
				finally { done = true; }
			});
		}

		public string url { get; }
		public bool isDone => done;
		public override bool keepWaiting => !done;
		// Null while loading or on success.
		public string error => done ? _error : null;
		public byte[] bytes => done ? _bytes : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose() { }
	}
}
