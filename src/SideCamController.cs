using UnityEngine;

public class SideCamController : MonoBehaviour
{
		
		public   GameObject target;
		private    Vector3 camPos;
		// Use this for initialization
		void Start ()
		{
				camPos = transform.position;
		}
	
		// Update is called once per frame
		void Update ()
		{
				camPos.Set (target.transform.position.x - 3.8f, camPos.y, camPos.z);
				transform.position = camPos;
		}
}
