// Stand-in for the NGUI-style UI kit's widgets: labels, sprites, textures, progress bars, sliders
// and toggles keep their values; a bar or toggle runs the change handlers wired to it, with current set.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public static void Set(List<EventDelegate> list, Callback call)
	{
		list.Clear();
		list.Add(new EventDelegate(call));
	}

	internal static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.callback();
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public int width { get; set; } = 100;
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

/// <summary>
/// Empty here, unlike NGUI's UISprite, which holds an atlas and a sprite name to draw.
/// </summary>
public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float current01 = 1;

	public float value {
		get { return current01; }
		set {
			float v = Mathf.Clamp(value, 0, 1);
			if (v == current01) return;
			current01 = v;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = null; }
		}
	}
}

/// <summary>
/// No dragging here, unlike NGUI's UISlider; only setting value moves it.
/// </summary>
public class UISlider : UIProgressBar { }

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;

	void Start() { Set(startsActive, true); }

	public bool value { get { return state; } set { Set(value, false); } }

	void Set(bool v, bool always)
	{
		if (v == state && !always) return;
		state = v;
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onChange); } finally { current = null; }
	}
}
