using UnityEngine;

public class ScoreShow : MonoBehaviour
{
	public UILabel label;
	private float lastAddTime = -1.0f;

	public void Add(string text, int points)
	{
		GameManager.Instance.score += points;
		// texts of one frame (a landing's ROLL, SPIN and AIR) show together, a line each
		label.text = (Time.time == lastAddTime) ? label.text + "\n" + text : text;
		lastAddTime = Time.time;
	}
}
