using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the word for a ride or heat event sent by PlayerPhysic (RESULT_POOR..RESULT_NEWRECORD,
/// and 7 when the practice waves start) for a few seconds.
/// </summary>
public class HeatResult : MonoBehaviour {
	private string[] words = {"POOR", "FAIR", "AVERAGE", "GOOD", "EXCELLENT", "HEAT STARTS", "NEW RECORD", "PRACTICE"};
	public float showTime = 3.0f;
	private UILabel label;

	void Awake () {
		label = GetComponent<UILabel>();
		label.text = "";
	}

	public void SetHeatResult(int result){
		label.text = words[result];
		StopCoroutine("Hide");
		StartCoroutine("Hide");
	}

	IEnumerator Hide(){
		yield return new WaitForSeconds(showTime);
		label.text = "";
	}
}
