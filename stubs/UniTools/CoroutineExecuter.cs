// Stand-in for UniTools' CoroutineExecuter: runs coroutines for plain (non-MonoBehaviour) classes on a
// hidden GameObject that lives across scene loads.
using System.Collections;
using UnityEngine;

namespace UniTools
{
	public class CoroutineExecuter
	{
		private class Runner : MonoBehaviour { }

		private readonly Runner runner;

		public CoroutineExecuter()
		{
			var go = new GameObject("CoroutineExecuter");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}

		public Coroutine Execute(IEnumerator routine)
		{
			return runner.StartCoroutine(routine);
		}
	}
}
