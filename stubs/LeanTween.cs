// Stand-in for LeanTween, the tween library (outside code that no registry serves): a small working
// replacement written from the game's calls. Tweens advance with EngineHost's frame time; one that
// starts in an OnComplete runs from the next frame on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This stub defines only six ease types, each handled in LTDescr.Ease, whereas LeanTween defines
/// many more.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeOutCubic, easeOutSine, easeInOutSine }

public class LTDescr
{
	internal GameObject target;
	internal float time, delay, passed;
	internal int loopsPingPong;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Func<Action<float>> begin;
	Action<float> apply;
	internal Action onComplete;
	internal Action<float> onUpdate;

	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setLoopPingPong(int loops) { loopsPingPong = loops; return this; }
	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setEaseOutSine() { return setEase(LeanTweenType.easeOutSine); }
	public LTDescr setEaseInOutSine() { return setEase(LeanTweenType.easeInOutSine); }

	/// <summary>
	/// Moves the tween on by dt and reports whether it has ended. The start value is read when the
	/// delay is over. Ping-pong goes there and back loopsPingPong times (forever when negative).
	/// </summary>
	internal bool Update(float dt)
	{
		if (delay > 0f)
		{
			delay -= dt;
			return false;
		}
		if (apply == null)
		{
			apply = begin();
		}
		passed += dt;
		float legs = loopsPingPong == 0 ? 1f : 2f * loopsPingPong;
		bool done = loopsPingPong >= 0 && passed >= time * legs - 0.0001f;
		float progress = time > 0f ? Math.Min(passed / time, legs) : legs;
		int leg = Math.Min((int)progress, (int)legs - 1);
		float t = done ? (loopsPingPong == 0 ? 1f : 0f) : (leg % 2 == 0 ? progress - leg : 1f - (progress - leg));
		apply(Ease(t));
		return done;
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case LeanTweenType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
			case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
			case LeanTweenType.easeInOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
			default: return t;
		}
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
	{
		LTDescr tween = new LTDescr { target = target, time = time, begin = begin };
		tweens.Add(tween);
		return tween;
	}

	static LTDescr Value(GameObject target, float time, Func<float> from, float to, Action<float> set)
	{
		return Add(target, time, () =>
		{
			float start = from();
			return t => set(start + (to - start) * t);
		});
	}

	public static LTDescr moveX(RectTransform rect, float to, float time)
	{
		return Value(rect.gameObject, time, () => rect.anchoredPosition.x, to, x => rect.anchoredPosition = new Vector2(x, rect.anchoredPosition.y));
	}

	public static LTDescr moveY(RectTransform rect, float to, float time)
	{
		return Value(rect.gameObject, time, () => rect.anchoredPosition.y, to, y => rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, y));
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Value(gameObject, time, () => t.position.x, to, x => t.position = new Vector3(x, t.position.y, t.position.z));
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Value(gameObject, time, () => t.position.y, to, y => t.position = new Vector3(t.position.x, y, t.position.z));
	}

	public static LTDescr rotateY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Value(gameObject, time, () => t.rotation.eulerAngles.y, to, y => t.rotation = Quaternion.Euler(t.rotation.eulerAngles.x, y, t.rotation.eulerAngles.z));
	}

	public static LTDescr scale(RectTransform rect, Vector3 to, float time)
	{
		return scale(rect.gameObject, to, time);
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, time, () =>
		{
			Vector3 start = t.localScale;
			return f => t.localScale = start + (to - start) * f;
		});
	}

	public static LTDescr value(float from, float to, float time)
	{
		LTDescr tween = null;
		tween = Value(null, time, () => from, to, v => tween.onUpdate?.Invoke(v));
		return tween;
	}

	public static LTDescr value(GameObject gameObject, Action<Color> onUpdate, Color from, Color to, float time)
	{
		return Add(gameObject, time, () => t => onUpdate(Color.Lerp(from, to, t)));
	}

	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(t => t.target == gameObject);
	}

	internal static void Update(float dt)
	{
		foreach (LTDescr tween in tweens.ToList())
		{
			try
			{
				if (tweens.Contains(tween) && tween.Update(dt) && tweens.Remove(tween))
				{
					tween.onComplete?.Invoke();
				}
			}
			catch (Exception e)
			{
				tweens.Remove(tween);
				Debug.LogException(e);
			}
		}
	}

	internal static void Clear()
	{
		tweens.Clear();
	}
}
