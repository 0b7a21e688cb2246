/*
 * Turns horizontal mouse drags into rotation of the SmoothFollow camera, unlocking the view while
 * dragging; a double click locks it again.
 */
using UnityEngine;

public class cameraMovement : MonoBehaviour {

	public float turnSpeedLimit;


	private float mouseX = 0;
	private float mouseY = 0;
	
	void OnPress(bool isPressed) {
		// Zeroing on release makes the next drag's first event only record a starting position.
		if (!isPressed)
			mouseX = mouseY = 0;
	}

	void OnDoubleClick()
	{
		SmoothFollow.Instance.lockedView = true;
	}

	void OnDrag() {
		SmoothFollow.Instance.lockedView = false;

		// Skips the first drag event so the view doesn't jump, and clamps each step to
		// ±turnSpeedLimit.
		if (mouseX != 0 && mouseY != 0) {
			float offsetX = Input.mousePosition.x - mouseX;

			if (offsetX >= turnSpeedLimit) {
				offsetX = turnSpeedLimit;
			}else if (offsetX <= -turnSpeedLimit) {
				offsetX = -turnSpeedLimit;
			}
			
			SmoothFollow.Instance.userRotationY += offsetX;
		}
		mouseX = Input.mousePosition.x;
		mouseY = Input.mousePosition.y;
	}
}
