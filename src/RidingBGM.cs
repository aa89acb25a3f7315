/*
 * Starts a coroutine that only waits one second and then ends.
 */
using UnityEngine;
using System.Collections;

public class RidingBGM : MonoBehaviour
{

		void Start ()
		{
				StartCoroutine ("DelayBGM");
		}

		IEnumerator DelayBGM ()
		{
				yield return new WaitForSeconds (1.0f);

		}
}
