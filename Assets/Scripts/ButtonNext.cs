/*
 * Click handler that either closes the pre-close window and resumes normal time, or replaces its
 * parent window with a new instance of the next window.
 */
using UnityEngine;

public class ButtonNext : MonoBehaviour 
{
	public GameObject parentWindow;
	public GameObject nextWindow;
	
	void OnClick()
	{
		if(parentWindow.name.Contains("WindowPreClose"))
		{
	        GoogleAnalytics.instance.LogEvent("Backpage button click", "No (Resume)");
			Destroy(parentWindow);
			GameManager.Instance.setPreClose(false);
			AdMobAndroid.hideBanner(false);
			Time.timeScale = 1f;
		}
		else
		{
			Instantiate(nextWindow);
			Destroy(parentWindow);
		}
	}
}
