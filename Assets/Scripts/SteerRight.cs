/*
 * While the button or the D key is held, moves the shared steer value toward -360 at 600 per
 * second; on release, it brings negative values back to zero twice as fast.
 */
using UnityEngine;

public class SteerRight : MonoBehaviour 
{
	bool buttonBeingPressed;
	
	void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			buttonBeingPressed = true;
		}
		else
		{
			buttonBeingPressed = false;
		}
	}
	
	void Update()
	{
		if(buttonBeingPressed || Input.GetKey("d"))
		{
			GameManager.Instance.steer = Mathf.MoveTowards(GameManager.Instance.steer, -360, Time.deltaTime * 600);
		}
		else
		{
			if(GameManager.Instance.steer < 0)
			{
				GameManager.Instance.steer = Mathf.MoveTowards(GameManager.Instance.steer, 0, Time.deltaTime * 1200);
			}
		}
	}
}
