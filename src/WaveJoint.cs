/*
 * Per-joint state that WavePoint advances: delay -1 means dormant, a positive delay counts down,
 * and then index steps through five blend stages while value climbs to 100.
 */
using UnityEngine;

public class WaveJoint {
	
	public int index;
	public float value;
	public float delay;
	public float speed;
	public bool move;
	public int mode;
	public float totalValue;

	public bool peak;
	public float shoulderWait;
	public float breakWait;

	public bool linked;
	public float nextThreshold;


	public WaveJoint(){
		delay = -1;
		peak = false;
		move = false;
		shoulderWait = 0;
		breakWait = 0;
		linked = false;
		nextThreshold = 50;
		totalValue = 0;
	}
	
	
}
