// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: scenes are built by code that the
// start registers by name (SceneManager.Register, stand-in only).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>Stand-in only: the code that builds scene `name`.</summary>
		public static void Register(string name, Action build) => scenes[name] = build;

		// At the end of the frame (at once outside a frame): every root object not kept by
		// DontDestroyOnLoad is destroyed, then the scene is built.
		public static void LoadScene(string sceneName)
		{
			if (!scenes.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
				return;
			}
			if (Engine.InFrame) Engine.pendingScene = sceneName;
			else Build(sceneName);
		}

		internal static void Build(string sceneName)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.transform.parent == null && !go.dontDestroyOnLoad) Engine.DestroyNow(go);
			try { scenes[sceneName](); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Clear()
		{
			scenes.Clear();
		}
	}
}
