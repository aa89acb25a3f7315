// Stand-in for the UI kit's tweens: they really move, scale or fade over their duration (in real
// time, so they run while the game is paused), with easing and styles, then call onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method;
	public Style style;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float duration, elapsed;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.GetComponent<T>() ?? go.AddComponent<T>();
		tw.duration = duration;
		tw.elapsed = tw.delay = 0;
		tw.style = Style.Once;
		tw.enabled = true;
		return tw;
	}

	void Update()
	{
		elapsed += Time.Frame;
		if (elapsed < delay) return;
		float f = duration > 0 ? (elapsed - delay) / duration : 1;
		if (style == Style.Once && f >= 1) { End(); return; }
		if (style == Style.Loop) f %= 1;
		else if (style == Style.PingPong) { f %= 2; if (f > 1) f = 2 - f; }
		Sample(Ease(f));
	}

	void End()
	{
		Sample(1);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	float Ease(float f)
	{
		switch (method) {
		case Method.EaseIn: return 1 - (float)Math.Sin(0.5 * Math.PI * (1 - f));
		case Method.EaseOut: return (float)Math.Sin(0.5 * Math.PI * f);
		case Method.EaseInOut: return f - (float)(Math.Sin(2 * Math.PI * f) / (2 * Math.PI));
		default: return f;
		}
	}

	protected abstract void Sample(float factor);

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
}

public class TweenPosition : UITweener
{
	Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var tw = Begin<TweenPosition>(go, duration);
		tw.from = go.transform.localPosition;
		tw.to = pos;
		return tw;
	}

	protected override void Sample(float f) { transform.localPosition = Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var tw = Begin<TweenScale>(go, duration);
		tw.from = go.transform.localScale;
		tw.to = scale;
		return tw;
	}

	protected override void Sample(float f) { transform.localScale = Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
	float from, to;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var tw = Begin<TweenAlpha>(go, duration);
		tw.from = go.GetComponent<UIWidget>().alpha;
		tw.to = alpha;
		return tw;
	}

	protected override void Sample(float f) { GetComponent<UIWidget>().alpha = from + (to - from) * f; }
}
