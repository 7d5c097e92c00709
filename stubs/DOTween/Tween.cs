// Stand-in for DOTween's core (DG.Tweening): Tween, Tweener, Sequence and the DOTween manager.
// Tweens advance on the loop's time in Engine.Step; a tween created in a frame starts moving the
// next frame, takes its start value when it starts (after its delay) and fires OnComplete after
// its duration; a Sequence plays its parts by their place on its timeline, with loops (Restart).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, OutCubic, OutBounce }

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		public static Sequence Sequence() => Add(new Sequence());

		internal static T Add<T>(T t) where T : Tween
		{
			tweens.Add(t);
			return t;
		}

		// Called by Engine.Step once a frame.
		internal static void Step(float dt)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.killed || t.createdAt >= Engine.time - 1e-9) continue;
				if (t is Tweener tw && tw.target is UnityEngine.Object o && o == null) { t.killed = true; continue; }
				try { t.Update(dt); }
				catch (Exception e) { Debug.LogException(e); }
			}
			tweens.RemoveAll(t => t.killed);
		}

		internal static void Clear() => tweens.Clear();

		internal static void Call(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	public abstract class Tween
	{
		internal float duration, delay, position;
		internal int loops = 1, loopIndex;
		internal bool playing = true, started, complete, killed;
		internal readonly double createdAt = Engine.time;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;

		internal virtual void Startup() { }
		// Shows the state at time t (0..duration) of one loop.
		internal abstract void Render(float t);
		// Back to the start values of this loop.
		internal abstract void Rewind();

		internal void Update(float dt)
		{
			if (killed || !playing || complete) return;
			position += dt;
			if (position < delay) return;
			if (!started)
			{
				started = true;
				Startup();
			}
			float t = position - delay;
			int count = duration > 0 ? loops : 1;
			if (count > 0 && t >= duration * count)
			{
				Render(duration);
				complete = true;
				DOTween.Call(onComplete);
				killed = true;
				return;
			}
			int index = (int)(t / duration);
			if (index != loopIndex)
			{
				Render(duration);
				Rewind();
				loopIndex = index;
			}
			Render(t - index * duration);
		}

		internal void DoRestart(bool includeDelay, float changeDelayTo)
		{
			if (killed) return;
			if (changeDelayTo >= 0) delay = changeDelayTo;
			if (started) Rewind();
			position = includeDelay ? 0 : delay;
			loopIndex = 0;
			complete = false;
			playing = true;
		}
	}

	public abstract class Tweener : Tween
	{
		internal object target;

		internal static float Eased(Ease ease, float p)
		{
			switch (ease)
			{
				case Ease.Linear: return p;
				case Ease.InQuad: return p * p;
				case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
				case Ease.OutCubic: return 1 - (1 - p) * (1 - p) * (1 - p);
				case Ease.OutBounce:
					if (p < 1 / 2.75f) return 7.5625f * p * p;
					if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
					if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
					p -= 2.625f / 2.75f;
					return 7.5625f * p * p + 0.984375f;
				default: return 1 - (1 - p) * (1 - p);
			}
		}
	}

	// A tween of one value between the value it finds at its start and its end value.
	sealed class TweenerCore<T> : Tweener
	{
		readonly Func<T> getter;
		readonly Action<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly T end;
		T start;

		internal TweenerCore(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.duration = duration;
			this.lerp = lerp;
		}

		internal override void Startup() => start = getter();

		internal override void Render(float t)
		{
			if (target is UnityEngine.Object o && o == null) return;
			setter(lerp(start, end, duration > 0 ? Eased(ease, Math.Min(t / duration, 1f)) : 1f));
		}

		internal override void Rewind()
		{
			if (started) Render(0);
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> parts = new List<KeyValuePair<float, Tween>>();
		internal Sequence() { ease = Ease.Linear; }

		// A part leaves the manager: the sequence plays it.
		internal void Add(float at, Tween t)
		{
			DOTween.tweens.Remove(t);
			parts.Add(new KeyValuePair<float, Tween>(at, t));
			duration = Math.Max(duration, at + t.delay + t.duration);
		}

		internal void AddLast(Tween t) => Add(duration, t);

		internal override void Render(float t)
		{
			foreach (var part in parts)
			{
				Tween tw = part.Value;
				float local = t - part.Key - tw.delay;
				if (local < 0 || tw.complete || tw.killed) continue;
				if (!tw.started)
				{
					tw.started = true;
					tw.Startup();
				}
				tw.Render(Math.Min(local, tw.duration));
				if (local >= tw.duration)
				{
					tw.complete = true;
					DOTween.Call(tw.onComplete);
				}
			}
		}

		internal override void Rewind()
		{
			for (int i = parts.Count - 1; i >= 0; i--)
			{
				Tween tw = parts[i].Value;
				tw.complete = false;
				if (tw.started) tw.Rewind();
			}
		}

		internal void KillParts()
		{
			foreach (var part in parts)
			{
				part.Value.killed = true;
				(part.Value as Sequence)?.KillParts();
			}
		}
	}
}
