/*
 * Editor-set appearance values and stance for a surfer model.
 */
using UnityEngine;

public class SurferSetting : MonoBehaviour {
	public int body;
	public Vector3 hairColor;
	public Vector3 skinColor;
	public Vector3 shortsColor;
	public bool stance=true;//true=regular,false=goofy
}
