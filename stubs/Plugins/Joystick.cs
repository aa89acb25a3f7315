// Stand-in for the on-screen joystick: the fields the scripts read.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;
	public Vector2 testPos;
}
