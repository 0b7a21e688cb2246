using UnityEngine;

public class ScoreShow : MonoBehaviour
{
	public UILabel label;

	public void Add(string text, int points)
	{
		GameManager.Instance.score += points;
		label.text = text;
	}
}
