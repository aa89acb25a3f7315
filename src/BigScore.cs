using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the score of the ride that just ended.
/// </summary>
public class BigScore : MonoBehaviour {
	private UILabel label;

	void Awake () {
		label = GetComponent<UILabel>();
		label.text = "";
	}

	public void ShowBigScore(int score){
		label.text = score.ToString();
	}
}
