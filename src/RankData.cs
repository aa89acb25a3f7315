using UnityEngine;

/// <summary>
/// One row of the tour ranking: fills its Country, Name and Points labels and marks the player's row.
/// </summary>
public class RankData : MonoBehaviour {

	public void SetRankData(string country, string surferName, int points, bool isPlayer){
		Color c = isPlayer ? Color.yellow : Color.white;
		SetLabel("Country", country, c);
		SetLabel("Name", surferName, c);
		SetLabel("Points", points.ToString("N0"), c);
	}

	void SetLabel(string child, string text, Color c){
		UILabel label = transform.FindChild(child).GetComponent<UILabel>();
		label.text = text;
		label.color = c;
	}
}
