// Stand-in for the analytics plug-in: no service is reached; each event is written as a line.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake()
	{
		instance = this;
	}

	public void LogEvent(string category, string action)
	{
		System.Console.WriteLine("event: " + category + " / " + action);
	}
}
