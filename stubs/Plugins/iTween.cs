// Stand-in for the iTween animation plug-in: MoveUpdate eases an object toward a position over the
// given time, called each frame; Hash builds its argument table.
using System.Collections;
using UnityEngine;

public class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		Vector3 to = (Vector3)args["position"];
		float time = args.ContainsKey("time") ? (float)args["time"] : 1;
		float step = time > Time.deltaTime ? Time.deltaTime / time : 1;
		Vector3 from = target.transform.position;
		target.transform.position = from + (to - from) * step;
	}
}
