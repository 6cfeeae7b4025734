// Stand-in for DOTween (DG.Tweening): tweens, sequences, eases and the shortcut extensions, stepped on the Unity frame clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	public enum LoopType { Restart, Yoyo, Incremental }

	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public interface IDOTweenInit { }

	public abstract class Tween
	{
		internal object target;
		internal float delay, position;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete, onUpdate;
		internal bool playing = true, complete, killed, inSequence;
		private int lastLoop;

		internal abstract float Duration { get; }
		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : delay + Duration * loops; } }
		internal abstract void Render(float eased);
		internal virtual void OnLoopRestart() { }

		// Moves the tween to time t (since its start, delay included), renders it and raises its callbacks.
		internal void Goto(float t)
		{
			position = t;
			if (t < delay) return;
			float d = Duration, local = t - delay, frac;
			bool done = loops >= 0 && local >= d * loops;
			int loop = d > 0 ? (int)(local / d) : 0;
			if (done) frac = (loopType == LoopType.Yoyo && loops % 2 == 0) ? 0f : 1f;
			else if (d <= 0) frac = 1f;
			else
			{
				frac = (local - loop * d) / d;
				// LoopType.Incremental runs here as Restart, unlike DOTween, whose Incremental
				// carries each new loop on from the end values of the one before.
				if (loopType == LoopType.Yoyo && loop % 2 == 1) frac = 1f - frac;
				if (loop != lastLoop) { lastLoop = loop; OnLoopRestart(); }
			}
			Render(Easing.Evaluate(ease, frac));
			if (onUpdate != null) onUpdate();
			if (done && !complete)
			{
				complete = true;
				if (onComplete != null) onComplete();
			}
		}

		internal void DoKill(bool completeIt)
		{
			if (killed) return;
			if (completeIt && !complete)
			{
				if (loops < 0) Render(1f); else Goto(FullDuration);
			}
			killed = true;
		}

		internal bool TargetDestroyed
		{
			get { var o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; }
		}
	}

	public class Tweener : Tween
	{
		internal float duration;
		internal Action begin;
		internal Action<float> apply;
		private bool begun;

		internal override float Duration { get { return duration; } }
		internal override void Render(float eased)
		{
			if (TargetDestroyed) return;
			if (!begun) { begun = true; begin(); }
			apply(eased);
		}
	}

	public class Sequence : Tween
	{
		private struct Child { public float at; public Tween tween; }
		private readonly List<Child> children = new List<Child>();
		private float end, lastStart;

		internal Sequence() { ease = Ease.Linear; }

		internal override float Duration { get { return end; } }
		internal override void Render(float eased)
		{
			float t = eased * end;
			foreach (var c in children.ToArray())
				if (t >= c.at && !c.tween.killed) c.tween.Goto(t - c.at);
		}
		internal override void OnLoopRestart() { foreach (var c in children) c.tween.complete = false; }

		internal void Put(float at, Tween t)
		{
			DOTween.Adopt(t);
			children.Add(new Child { at = at, tween = t });
			lastStart = at;
			end = Math.Max(end, at + t.FullDuration);
		}
		internal float End { get { return end; } set { end = value; } }
		internal float LastStart { get { return lastStart; } }
	}

	public static class DOTween
	{
		private static readonly List<Tween> tweens = new List<Tween>();
		private static DOTweenDriver driver;

		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			// All three settings are ignored and null is returned, unlike DOTween, whose Init
			// applies them and returns an IDOTweenInit for chaining calls such as SetCapacity.
			return null;
		}

		public static Sequence Sequence() { return Register(new Sequence()); }

		public static int Kill(object targetOrId, bool complete = false)
		{
			int n = 0;
			foreach (var t in tweens.ToArray())
			{
				// Only tweens whose target equals targetOrId match here; DOTween also kills tweens
				// whose id equals it.
				if (t.killed || !Equals(t.target, targetOrId)) continue;
				t.DoKill(complete);
				n++;
			}
			return n;
		}

		internal static T Register<T>(T t) where T : Tween
		{
			if (driver == null)
			{
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenDriver>();
			}
			tweens.Add(t);
			return t;
		}

		// A tween put in a sequence is run by the sequence, not by the driver.
		internal static void Adopt(Tween t)
		{
			t.inSequence = true;
			tweens.Remove(t);
		}

		internal static void Step(float dt)
		{
			foreach (var t in tweens.ToArray())
			{
				if (!t.killed && t.TargetDestroyed) t.killed = true;
				if (t.killed || t.inSequence) { tweens.Remove(t); continue; }
				if (!t.playing) continue;
				try { t.Goto(t.position + dt); }
				catch (Exception e) { Debug.LogWarning("DOTween: a tween callback failed and the tween was killed: " + e); t.killed = true; }
				if (t.complete) t.killed = true;
			}
		}
	}

	// Hidden driver that steps every live tween once a frame.
	internal class DOTweenDriver : MonoBehaviour
	{
		void Update() { DOTween.Step(Time.deltaTime); }
	}

	internal static class Easing
	{
		public static float Evaluate(Ease ease, float t)
		{
			if (ease == Ease.Linear || t <= 0f || t >= 1f) return t <= 0f ? 0f : (t >= 1f ? 1f : t);
			if (ease == Ease.Unset) ease = Ease.OutQuad;
			string name = ease.ToString();
			if (name.StartsWith("InOut"))
			{
				string f = name.Substring(5);
				return t < 0.5f ? In(f, t * 2f) / 2f : 1f - In(f, 2f - t * 2f) / 2f;
			}
			if (name.StartsWith("In")) return In(name.Substring(2), t);
			return 1f - In(name.Substring(3), 1f - t);
		}

		private static float In(string family, float t)
		{
			switch (family)
			{
			case "Sine": return 1f - (float)Math.Cos(t * Math.PI / 2);
			case "Quad": return t * t;
			case "Cubic": return t * t * t;
			case "Quart": return t * t * t * t;
			case "Quint": return t * t * t * t * t;
			case "Expo": return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
			case "Circ": return 1f - (float)Math.Sqrt(1 - t * t);
			case "Back": return t * t * (2.70158f * t - 1.70158f);
			case "Elastic": return t == 0f || t == 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
			case "Bounce": return 1f - OutBounce(1f - t);
			}
			return t;
		}

		private static float OutBounce(float t)
		{
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
		public static void Kill(this Tween t, bool complete = false) { t.DoKill(complete); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }

		public static Sequence Append(this Sequence s, Tween t) { s.Put(s.End, t); return s; }
		public static Sequence Join(this Sequence s, Tween t) { s.Put(s.LastStart, t); return s; }
		public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Put(atPosition, t); return s; }
		public static Sequence AppendInterval(this Sequence s, float interval) { s.End += interval; return s; }
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			var t = new Tweener { begin = () => { }, apply = e => { } };
			t.onComplete = callback;
			s.Put(s.End, t);
			return s;
		}
	}

	public static class ShortcutExtensions
	{
		internal static Tweener To<T>(object target, Func<T> get, Action<T> set, Func<T, T, float, T> lerp, T endValue, float duration)
		{
			T start = default(T);
			var t = new Tweener { target = target, duration = duration };
			t.begin = () => start = get();
			t.apply = e => set(e == 1f ? endValue : lerp(start, endValue, e));
			return DOTween.Register(t);
		}

		internal static float F(float a, float b, float e) { return a + (b - a) * e; }
		internal static Vector3 V(Vector3 a, Vector3 b, float e) { return new Vector3(F(a.x, b.x, e), F(a.y, b.y, e), F(a.z, b.z, e)); }
		internal static Color C(Color a, Color b, float e) { return new Color(F(a.r, b.r, e), F(a.g, b.g, e), F(a.b, b.b, e), F(a.a, b.a, e)); }
		private static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }
		private static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v; }

		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return To(target, () => target.position, v => target.position = Snap(v, snapping), V, endValue, duration);
		}
		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return To(target, () => target.position.x, x => { var p = target.position; p.x = Snap(x, snapping); target.position = p; }, F, endValue, duration);
		}
		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return To(target, () => target.position.y, y => { var p = target.position; p.y = Snap(y, snapping); target.position = p; }, F, endValue, duration);
		}
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return To(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), V, endValue, duration);
		}
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return To(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = Snap(x, snapping); target.localPosition = p; }, F, endValue, duration);
		}
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return To(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = Snap(y, snapping); target.localPosition = p; }, F, endValue, duration);
		}
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, () => target.localScale, v => target.localScale = v, V, endValue, duration);
		}
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}
		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return To(target, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, F, endValue, duration);
		}
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// mode is ignored and the Euler angles are lerped one component at a time, unlike
			// DOTween, whose RotateMode.Fast turns the shortest way round.
			return To(target, () => target.eulerAngles, v => target.eulerAngles = v, V, endValue, duration);
		}
		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return To(target, () => target.color, c => target.color = c, C, endValue, duration);
		}

		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return Jump(target, () => target.position, v => target.position = Snap(v, snapping), endValue, jumpPower, numJumps, duration);
		}
		public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return Jump(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, jumpPower, numJumps, duration);
		}

		// Moves straight to endValue while hopping numJumps times jumpPower high.
		private static Sequence Jump(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			int n = Math.Max(1, numJumps);
			Tweener hop = To(target, get, set, (a, b, e) =>
			{
				float f = e * n - (float)Math.Floor(e * n);
				Vector3 p = V(a, b, e);
				p.y += jumpPower * 4f * f * (1f - f);
				return p;
			}, endValue, duration);
			hop.ease = Ease.Linear;
			Sequence s = DOTween.Sequence();
			s.target = target;
			s.ease = Ease.OutQuad;
			return s.Append(hop);
		}
	}

	public static class ShortcutExtensions43
	{
		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return ShortcutExtensions.To(target, () => target.color, c => target.color = c, ShortcutExtensions.C, endValue, duration);
		}
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return ShortcutExtensions.To(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, ShortcutExtensions.F, endValue, duration);
		}
	}
}
