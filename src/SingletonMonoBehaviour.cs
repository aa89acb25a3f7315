/*
 * Lazily found singleton base: Instance caches the first T in the scene, InstanceCheckOnAwake
 * removes extra components, and quitting clears the cache.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour 
						where T : MonoBehaviour {
	private static T m_instance;

	public static T Instance {
		get {
			if (m_instance == null) {
				m_instance = FindObjectOfType (typeof (T)) as T;
			}
			return m_instance;
		}
	}

	protected bool InstanceCheckOnAwake() {
		if (this == Instance) {
			return true;
		}
		else {
			Destroy(this);
			return false;
		}
	}

	void OnApplicationQuit ()
	{
		m_instance = null;
	}
}
