/*
 * Rate button with an optional confirm step: when confirmation is required, the first click only
 * swaps the visible text sprite. The next click logs an event, opens the store page and destroys
 * the parent window.
 */
using UnityEngine;

public class ButtonRateMe : MonoBehaviour 
{
	public GameObject parentWindow;
	public UISprite spriteTextOne;
	public UISprite spriteTextTwo;
	
	public bool requireConfirm = true;
	
	// Use this for initialization
	void Start () 
	{
		if(spriteTextOne != null && spriteTextTwo != null)
		{
			spriteTextOne.gameObject.SetActiveRecursively(true);
			spriteTextTwo.gameObject.SetActiveRecursively(false);
		}
	}
	
	void OnClick()
	{
		// When requireConfirm starts false, one click opens the store, and whether both text
		// sprites are assigned decides which event is logged.
		if(requireConfirm == false)
		{
			if(spriteTextOne != null && spriteTextTwo != null)
			{
				GoogleAnalytics.instance.LogEvent("Rate Screen", "Yes");
			}
			else
			{
				GoogleAnalytics.instance.LogEvent("Backpage button click", "Rate (Open store)");
			}
			
			string market_uri = "market://details?id=com.i6.PlaneParking3D";
			Application.OpenURL(market_uri);
			
			if(parentWindow != null)
			{
				Destroy(parentWindow);
			}
		}
		else
		{
			requireConfirm = false;
			
			if(spriteTextOne != null && spriteTextTwo != null)
			{
				spriteTextOne.gameObject.SetActiveRecursively(false);
				spriteTextTwo.gameObject.SetActiveRecursively(true);
			}
		}
	}
}
