using UnityEngine;

/// <summary>
/// Turns this object each frame by rotate×10 degrees per second, in local space when
/// relativeRotation is set and in world space otherwise.
/// </summary>
public class Rotator : MonoBehaviour {
	public Vector3 rotate;
	public bool relativeRotation = true;
	
	void Update () {
		Space space = Space.World;
		if (relativeRotation) {
			space = Space.Self;
		}
		transform.Rotate(rotate * Time.deltaTime * 10, space);
	}
}
