using UnityEngine;
using System.Collections;

/// <summary>
/// Fades a sprite comment in and out, but only when the system language is Japanese, and uses a
/// state value to ignore repeated show or hide calls.
/// </summary>
public class MenuCommentController : MonoBehaviour
{
	public const int STATE_HIDE = 0;
	public const int STATE_FADEOUT = 1;
	public const int STATE_SHOW = 2;
	public const int STATE_FADEIN = 3;

	int state = STATE_HIDE;

	// Use this for initialization
	void Start ()
	{
		this.GetComponent<UISprite>().alpha = 0.0f;

		state = STATE_HIDE;

	}

	public void Show()
	{
		// Show works from HIDE or FADEOUT and stops a running hide coroutine, so that coroutine
		// cannot later reset the alpha to zero.
		if(state <= STATE_FADEOUT && Application.systemLanguage == SystemLanguage.Japanese){
			state = STATE_FADEIN;
			StopCoroutine("HideExec");
			TweenAlpha.Begin(this.gameObject,0.3f,0.8f);
		}
	}
	void OnFinishedShow(){
		state = STATE_SHOW;
	}
	IEnumerator ShowExec()
	{
		yield return new WaitForSeconds(0.3f);

		state = STATE_SHOW;

	}

	public void Hide()
	{
		if(state >= STATE_SHOW && Application.systemLanguage == SystemLanguage.Japanese){
			StartCoroutine("HideExec");
		}
	}

	IEnumerator HideExec()
	{

		// Setting FADEOUT first lets Show interrupt the fade before it finishes.
		state = STATE_FADEOUT;

		yield return new WaitForEndOfFrame();

		TweenAlpha.Begin(this.gameObject,1.0f,0.0f);
		
		yield return new WaitForSeconds(1.0f);

		state = STATE_HIDE;

		this.GetComponent<UISprite>().alpha = 0.0f;


	}
}
