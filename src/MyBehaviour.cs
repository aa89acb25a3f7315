using UnityEngine;

public abstract class MyBehaviour : MonoBehaviour
{
	private static bool Pause = false;
	public static void SetPause(bool p)
	{
		Time.timeScale=p?0:1;
		Pause = p;
	}

	public void Update()
	{
		if(!Pause){
			MyUpdate();
		}

	}

	public void FixedUpdate()
	{
		if(!Pause){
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
