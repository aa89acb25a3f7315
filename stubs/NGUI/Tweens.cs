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
	Vector3 from, to;

	/// <summary>Starts (or restarts) the tween of type T on go, from its value now to target.</summary>
	protected static T Begin<T>(GameObject go, float duration, Vector3 target) where T : UITweener
	{
		T tw = go.GetComponent<T>() ?? go.AddComponent<T>();
		tw.duration = duration;
		tw.elapsed = tw.delay = 0;
		tw.style = Style.Once;
		tw.enabled = true;
		tw.from = tw.Value;
		tw.to = target;
		return tw;
	}

	/// <summary>The tweened value (a position, a scale, or an alpha in x).</summary>
	protected abstract Vector3 Value { get; set; }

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

	void Sample(float f) { Value = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin<TweenPosition>(go, duration, pos); }
	protected override Vector3 Value { get { return transform.localPosition; } set { transform.localPosition = value; } }
}

public class TweenScale : UITweener
{
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) { return Begin<TweenScale>(go, duration, scale); }
	protected override Vector3 Value { get { return transform.localScale; } set { transform.localScale = value; } }
}

public class TweenAlpha : UITweener
{
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) { return Begin<TweenAlpha>(go, duration, new Vector3(alpha, 0, 0)); }
	protected override Vector3 Value { get { return new Vector3(GetComponent<UIWidget>().alpha, 0, 0); } set { GetComponent<UIWidget>().alpha = value.x; } }
}
