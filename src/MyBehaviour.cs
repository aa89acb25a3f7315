using UnityEngine;

/// <summary>
/// Base class whose Update and FixedUpdate skip the MyUpdate hooks while SetPause is active;
/// pausing also sets timeScale to zero.
/// </summary>
public abstract class MyBehaviour : MonoBehaviour
{
	private static bool paused = false;
	public static void SetPause(bool pause)
	{
		Time.timeScale=pause?0:1;
		paused = pause;
	}

	public void Update()
	{
		if(!paused){
			MyUpdate();
		}

	}

	public void FixedUpdate()
	{
		if(!paused){
			MyFixedUpdate();
		}
	}
	public virtual void MyUpdate()
	{

	}

	public virtual void MyFixedUpdate()
	{

	}

}
