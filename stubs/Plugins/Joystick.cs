// Stand-in for the on-screen joystick: the fields the scripts read; the stick follows the horizontal axis.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;
	public Vector2 testPos;

	void Update() { position.x = Input.GetAxis("Horizontal"); }
}
