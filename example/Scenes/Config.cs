// The Config scene: the music and sound volume sliders, the low-detail toggle (shown only with the
// unlock cheat) and the practice instructions button.
using UnityEngine;

public static partial class Scenes
{
	static void BuildConfig()
	{
		Sounds();
		GameObject ui = Obj("UI Root");
		Label("Heading", ui, "CONFIG");
		// Created before the toggle, so its Start sets startsActive before the toggle's Start.
		var config = Obj("Configuration", ui).AddComponent<Configuration>();
		Fader(ui, "Music", "MUSIC", config.OnMusic);
		Fader(ui, "SE", "SOUND EFFECTS", config.OnSE);
		GameObject low = Obj("LowLevel", ui);
		Label("Label", low, "LOW DETAIL");
		Obj("Box", low).AddComponent<UIToggle>().onChange.Add(new EventDelegate(config.OnLowLevel));
		GameObject inst = Obj("Instructions", ui);
		inst.AddComponent<InstButton>();
		Label("Label", inst, "PRACTICE INSTRUCTIONS");
		Label("ON", inst, "ON");
		Label("OFF", inst, "OFF");
		Label("Back", ui, "BACK");
	}

	/// <summary>A group NAME with its caption and a slider "FaderGroup" whose changes go to onChange.</summary>
	static void Fader(GameObject ui, string name, string caption, EventDelegate.Callback onChange)
	{
		GameObject group = Obj(name, ui);
		Label("Label", group, caption);
		Obj("FaderGroup", group).AddComponent<UISlider>().onChange.Add(new EventDelegate(onChange));
	}
}
