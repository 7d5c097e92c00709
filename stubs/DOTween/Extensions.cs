// Stand-in for DOTween's extension methods (DG.Tweening): settings and controls of tweens, and the
// shortcuts on Transform and UI graphics that start tweens.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

	public static class TweenSettingsExtensions
	{
		// -1: forever.
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static Sequence Append(this Sequence s, Tween t) { s.AddLast(t); return s; }
	}

	public static class TweenExtensions
	{
		// Stops the tween where it is; OnComplete does not fire.
		public static void Kill(this Tween t)
		{
			// Unlike DOTween's Kill, this stub takes no complete argument, so a killed tween
			// cannot be sent to its end value.
			t.killed = true;
			(t as Sequence)?.KillParts();
		}

		public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
		public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f) => t.DoRestart(includeDelay, changeDelayTo);
	}

	public static class ShortcutExtensions
	{
		static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
			DOTween.Add(new TweenerCore<Vector3>(target, get, set, end, duration, Vector3.LerpUnclamped));

		static Tweener Col(Graphic g, Color end, float duration) =>
			DOTween.Add(new TweenerCore<Color>(g, () => g.color, c => g.color = c, end, duration, Color.LerpUnclamped));

		/// <summary>
		/// This stub ignores snapping here and in DOLocalMove and DOLocalMoveY, while DOTween snaps
		/// the values to whole numbers when snapping is true.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
			V3(t, () => t.position, v => t.position = v, endValue, duration);

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
			V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
			DOTween.Add(new TweenerCore<float>(t, () => t.localPosition.y,
				y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue, duration, (a, b, p) => a + (b - a) * p));

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
			V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);

		public static Tweener DOColor(this Graphic g, Color endValue, float duration) => Col(g, endValue, duration);

		public static Tweener DOFade(this Graphic g, float endValue, float duration)
		{
			return DOTween.Add(new TweenerCore<float>(g, () => g.color.a,
				a => { Color x = g.color; x.a = a; g.color = x; }, endValue, duration, (a, b, p) => a + (b - a) * p));
		}

		// Through the waypoints (world positions) from where the transform is when the tween starts,
		// at an even speed along the straight legs; CatmullRom curves through them.
		public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
			PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			Vector3[] points = null;
			float[] at = null;
			// This stub ignores pathMode, resolution and gizmoColor, while in DOTween resolution
			// sets how finely CatmullRom curves are sampled and gizmoColor tints the editor path
			// gizmo.
			return DOTween.Add(new TweenerCore<float>(t, () =>
			{
				points = new Vector3[path.Length + 1];
				points[0] = t.position;
				Array.Copy(path, 0, points, 1, path.Length);
				at = new float[points.Length];
				for (int i = 1; i < points.Length; i++) at[i] = at[i - 1] + Vector3.Distance(points[i - 1], points[i]);
				return 0f;
			}, p => t.position = PathPoint(points, at, pathType, p), 1f, duration, (a, b, p) => p));
		}

		static Vector3 PathPoint(Vector3[] pts, float[] at, PathType type, float p)
		{
			int n = pts.Length;
			float total = at[n - 1];
			if (n < 2 || total <= 0) return pts[n - 1];
			float d = Mathf.Clamp01(p) * total;
			int i = 1;
			while (i < n - 1 && at[i] < d) i++;
			float u = (d - at[i - 1]) / Math.Max(at[i] - at[i - 1], 1e-6f);
			if (type == PathType.Linear) return Vector3.LerpUnclamped(pts[i - 1], pts[i], u);
			Vector3 p0 = pts[Math.Max(i - 2, 0)], p1 = pts[i - 1], p2 = pts[i], p3 = pts[Math.Min(i + 1, n - 1)];
			float u2 = u * u, u3 = u2 * u;
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
		}
	}
}
