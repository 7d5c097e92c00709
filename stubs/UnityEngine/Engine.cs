// Stand-in for Unity's player loop. NOT a Unity API: `UnityEngine.Engine` is the stand-in's own
// frame loop, which the start runs in real time (Run) and tests step by hand (Step/StepSeconds).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// The stand-in's frame loop (not part of Unity's API). One frame (Step): actions posted with
	/// Post, pending Starts, Updates, coroutines, tweens, then the end of the frame:
	/// WaitForEndOfFrame coroutines, destroys, a scene load; then the loop's time advances by
	/// Time.deltaTime (1/Application.targetFrameRate, or 1/60). An exception thrown by a component is
	/// logged with Debug.LogException and the loop goes on.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> methods = new ConcurrentDictionary<(Type, string, int), MethodInfo>();
		internal static double time;
		internal static int frameCount;
		internal static string pendingScene;
		static long tick, frameTick;

		/// <summary>Set by Application.Quit(); Run stops on it.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>True while Step runs a frame.</summary>
		public static bool InFrame { get; private set; }

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			InFrame = true;
			frameTick = ++tick;
			try
			{
				for (int n = posted.Count; n > 0 && posted.TryDequeue(out Action a); n--)
				{
					try { a(); } catch (Exception e) { Debug.LogException(e); }
				}
				RunStarts();
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && Live(mb)) Send(mb, "Update");
				RunCoroutines(false);
				DG.Tweening.DOTween.Step(Time.deltaTime);
				RunCoroutines(true);
				RunDestroys();
				if (pendingScene != null)
				{
					string scene = pendingScene;
					pendingScene = null;
					SceneManagement.SceneManager.Build(scene);
				}
			}
			finally { InFrame = false; }
			time += Time.deltaTime;
			frameCount++;
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Steps frames until that much loop time has passed.</summary>
		public static void StepSeconds(float seconds)
		{
			double end = time + seconds - 1e-6;
			while (time < end) Step();
		}

		/// <summary>Steps in real time at the target frame rate until stop() or Application.Quit().</summary>
		public static void Run(Func<bool> stop)
		{
			var clock = Stopwatch.StartNew();
			double next = 0;
			while (!QuitRequested && !stop())
			{
				Step();
				next += Time.deltaTime;
				double wait = next - clock.Elapsed.TotalSeconds;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
				else if (wait < -1) next = clock.Elapsed.TotalSeconds;
			}
		}

		/// <summary>Thread-safe: runs the action on the loop at the start of the next frame.</summary>
		public static void Post(Action action) => posted.Enqueue(action);

		/// <summary>OnApplicationQuit on every active behaviour.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationQuit");
		}

		/// <summary>OnApplicationPause(paused) on every active behaviour.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationPause", paused);
		}

		/// <summary>Destroys every object and clears the scenes, pending actions, tweens, time and the engine's statics (between tests).</summary>
		public static void Reset()
		{
			InFrame = false;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			destroys.Clear();
			while (posted.TryDequeue(out _)) { }
			DG.Tweening.DOTween.Clear();
			SceneManagement.SceneManager.Clear();
			pendingScene = null;
			time = 0;
			frameCount = 0;
			QuitRequested = false;
			Application.targetFrameRate = -1;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}

		static bool Live(MonoBehaviour mb) => !mb.destroyed && mb._enabled && mb.gameObject.activeInHierarchy;

		// ---- messages ----

		// A method by name (any visibility, base classes too) taking `args` parameters, or any count when args < 0.
		internal static MethodInfo FindMethod(Type type, string name, int args = -1)
		{
			return methods.GetOrAdd((type, name, args), key =>
			{
				for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == key.Item2 && (key.Item3 < 0 ? x.GetParameters().Length <= 1 : x.GetParameters().Length == key.Item3));
					if (m != null) return m;
				}
				return null;
			});
		}

		internal static object Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null) return null;
			try { return m.Invoke(mb, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		internal static void Register(MonoBehaviour mb)
		{
			behaviours.Add(mb);
			pendingStart.Add(mb);
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			Register(mb);
			if (!mb.gameObject.activeInHierarchy) return;
			Awaken(mb);
			if (mb._enabled && !mb.destroyed) Send(mb, "OnEnable");
		}

		// The object's activeInHierarchy flipped: Awake/OnEnable or OnDisable down its tree
		// (or only this object's behaviours when not deep).
		internal static void ActivationChanged(GameObject go, bool active, bool deep = true)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (mb.destroyed || active && mb.awoken && !deep) continue;
				if (active)
				{
					Awaken(mb);
					if (mb._enabled && !mb.destroyed) Send(mb, "OnEnable");
				}
				else
				{
					if (mb._enabled) Send(mb, "OnDisable");
					StopCoroutines(co => co.owner == mb);
				}
			}
			if (!deep) return;
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
				Send(mb, mb._enabled ? "OnEnable" : "OnDisable");
		}

		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour mb in pendingStart.ToArray())
				{
					if (mb.destroyed) { pendingStart.Remove(mb); continue; }
					if (!mb.awoken || !Live(mb)) continue;
					pendingStart.Remove(mb);
					mb.started = true;
					again = true;
					if (Send(mb, "Start") is IEnumerator routine && !mb.destroyed) StartCoroutine(mb, routine, "Start");
				}
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t) => destroys.Add(new KeyValuePair<Object, double>(obj, time + t));

		static void RunDestroys()
		{
			for (int round = 0; round < 100; round++)
			{
				var due = destroys.Where(d => d.Value <= time + 1e-6).ToList();
				if (due.Count == 0) return;
				destroys.RemoveAll(d => d.Value <= time + 1e-6);
				foreach (var d in due) DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = go.transform.Subtree().ToList();
				foreach (GameObject g in all)
					if (g.activeInHierarchy)
						foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
							if (mb.awoken && mb._enabled && !mb.destroyed) Send(mb, "OnDisable");
				foreach (GameObject g in all)
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
						if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
				go.transform._parent?.children.Remove(go.transform);
				go.transform._parent = null;
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb._enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
					Send(mb, "OnDestroy");
				}
				Forget(c);
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Remove(mb);
			pendingStart.Remove(mb);
			StopCoroutines(co => co.owner == mb);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (mb.destroyed || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (which(co)) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		// Runs the coroutine to its next yield (a nested IEnumerator runs at once, on top).
		static void Advance(Coroutine co)
		{
			co.wait = null;
			while (true)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.yieldTick = ++tick;
				if (y is WaitForSeconds w) co.resumeAt = time + w.seconds;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			long phaseTick = ++tick;
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
				if ((co.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (endOfFrame ? co.yieldTick > phaseTick : co.yieldTick > frameTick) continue;
				if (co.wait is WaitForSeconds && time + 1e-6 < co.resumeAt) continue;
				if (co.wait is Coroutine other && !other.done) continue;
				Advance(co);
			}
		}
	}
}
