// The wave scenes' small scripts that no other script calls: the GUIText overlays, the lip, wave
// and camera scripts, the slider test, the prototype surfer over its own wave piece (Pipeline only:
// it logs its velocity every frame), and the scripts each surfer model and its rig carry.
using UnityEngine;

public static partial class Scenes
{
	static void Extras(int spot)
	{
		GameObject player = GameObject.Find("Player");
		Overlay("LandingGui", 0.95f).AddComponent<LandingGui>().target = player;
		Overlay("VelocityGui", 0.9f).AddComponent<VelocityGui>().t = player;
		GameObject stick = Obj("Joystick");
		stick.AddComponent<Joystick>();
		Overlay("StickPosGui", 0.85f).AddComponent<StickPosGui>().joystick = stick;
		TimeLeft time = Overlay("TimeLeftGui", 0.8f).AddComponent<TimeLeft>();
		time.min = 30;
		Obj("Lip").AddComponent<LipController>().vel = 90;
		GameObject lipBottom = Obj("LipBottom", null, 20, 0, -1);
		lipBottom.AddComponent<ParticleEmitter>();
		Mover(lipBottom, 2, 10);
		Obj("SideCamera", null, 20, 1.5f, 8).AddComponent<SideCamController>().target = player;
		Obj("RidingBGM").AddComponent<RidingBGM>();
		Obj("SliderTest", GameObject.Find("UI Root")).AddComponent<UIProgressBar>().gameObject.AddComponent<SliderTest>();

		// A wave piece of its own, far behind the camera, so no ray of the player's reaches it.
		GameObject face = Obj("WaveFace", null, 0, 0, 100);
		face.AddComponent<SkinnedMeshRenderer>().sharedMesh = GameObject.FindGameObjectWithTag("wave").GetComponent<SkinnedMeshRenderer>().sharedMesh;
		face.AddComponent<MeshCollider>();
		face.AddComponent<wavecollider>();
		face.AddComponent<WaveController>();
		if (spot != 4) return;
		GameObject body = Obj("SurferController", null, 0, 6, 98);
		body.AddComponent<Rigidbody>();
		body.AddComponent<SurferController>();
	}

	static GameObject Overlay(string name, float y)
	{
		GameObject go = Obj(name, null, 0.02f, y, 0);
		go.AddComponent<GUIText>();
		return go;
	}

	/// <summary>What each surfer model carries: its animation scripts, its settings, and WipeOut on its rig.</summary>
	static void SurferExtras(GameObject model, GameObject rig, int body)
	{
		model.AddComponent<Animation>();
		model.AddComponent<SurferAnimation>();
		model.AddComponent<SurferEvent>();
		model.AddComponent<SurferSetting>().body = body;
		rig.AddComponent<WipeOut>();
	}
}
