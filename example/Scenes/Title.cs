// The Opening and Title scenes.
using UnityEngine;

public static partial class Scenes
{
	static void BuildOpening()
	{
		Sounds();
		GameObject cam = Obj("Main Camera");
		cam.AddComponent<Opening>();
		// Mover adds a LipBottomParticle, so one second in the camera starts drifting along +x at
		// 10 units a second.
		Mover(cam, 1, 10);
		GameObject surfer = Obj("Surfer", null, 0, 1, 0);
		Obj("colin_trunks", surfer).AddComponent<Animator>();
		Obj("Blow").AddComponent<ParticleEmitter>();
		Obj("Splash").AddComponent<Splash>();
		GameObject logo = Obj("UI Root (3D)");
		Label("Logo", logo, "SURF TOUR");
		Label("Tap", Obj("UI Root"), "TAP TO START");
	}

	static void BuildTitle()
	{
		Sounds();
		GameObject ui = Obj("UI Root");
		Obj("Menu", ui).AddComponent<TitleMenu>();
		Sprite("bcmpresents", ui);
		Sprite("WST", ui);
		string[] buttons = { "WorldTour", "WORLD TOUR", "ScoreAttack", "SCORE ATTACK", "FreeRide", "FREE RIDE", "Config", "CONFIG",
			"Tutorial", "TUTORIAL", "Leaderboard", "LEADERBOARD", "Achievements", "ACHIEVEMENTS", "Information", "INFORMATION" };
		// The array holds name and text pairs, read two at a time, so it must keep an even length.
		for (int i = 0; i < buttons.Length; i += 2) Label(buttons[i], ui, buttons[i + 1]);
		Sprite("Comment", ui).gameObject.AddComponent<MenuCommentController>();
		GameObject demo = Obj("WaveDemo");
		demo.AddComponent<WaveDemo>();
		// With delay 0 the demo wave slides along +x at 8 units a second from the first frame.
		Mover(demo, 0, 8);
	}
}
