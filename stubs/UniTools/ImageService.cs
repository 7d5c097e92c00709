// Stand-in for UniTools' ImageService: gets a texture by URL with a real GET (UnityEngine.WWW), keeping
// each loaded texture so a second request for the same URL is answered from memory.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniTools
{
	public class ImageService
	{
		private readonly CoroutineExecuter executer;
		private readonly Dictionary<string, Texture2D> loaded = new Dictionary<string, Texture2D>();

		public ImageService(CoroutineExecuter executer)
		{
			this.executer = executer;
		}

		/// <summary>
		/// Answers the texture through callback, or null when the GET fails or the data is no image.
		/// </summary>
		public void DownloadOrLoadTexture(string url, Action<Texture2D> callback)
		{
			Texture2D texture;
			if (loaded.TryGetValue(url, out texture))
			{
				callback(texture);
				return;
			}
			executer.Execute(Download(url, callback));
		}

		private IEnumerator Download(string url, Action<Texture2D> callback)
		{
			var www = new WWW(url);
			yield return www;
			Texture2D texture = null;
			if (string.IsNullOrEmpty(www.error))
			{
				texture = new Texture2D(2, 2);
				if (texture.LoadImage(www.bytes))
					loaded[url] = texture;
				else
					texture = null;
			}
			else
			{
				Debug.LogWarning("[images] " + url + ": " + www.error);
			}
			callback(texture);
		}
	}
}
