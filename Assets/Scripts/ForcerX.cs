/*
 * A trigger that always pushes a VEHICLE along this object's forward axis, whatever way the car is
 * travelling. When the car faces mostly sideways to that axis, it also lifts the car slightly and
 * rolls it upright against this object's up. Entering plays the attached audio if there is one.
 */
using UnityEngine;

public class ForcerX : MonoBehaviour {
	private float timer;
	public float force = 80;

	void OnTriggerStay(Collider col) {
		if (col.tag == "VEHICLE") {
			Vector3 carForward = col.transform.forward;
			if (col.rigidbody != null) {
				carForward = Vector3.Normalize(col.rigidbody.velocity);
			}
			col.rigidbody.AddForce(transform.forward * force * Time.deltaTime, ForceMode.VelocityChange);
			// |cos| ≤ 0.5 means the car's facing is between 60° and 120° from the push axis. In
			// that case it gets an upward push at 0.2 of the force, and its rotation is slerped so
			// its up matches this object's up while it keeps its heading.
			if (Mathf.Abs(Vector3.Dot(transform.forward, col.transform.forward)) <= 0.5f) {
				col.rigidbody.AddForce(transform.up * force * Time.deltaTime * 0.2f, ForceMode.VelocityChange);
				col.transform.rotation = Quaternion.Slerp(col.transform.rotation, Quaternion.LookRotation(col.transform.forward, transform.up), Time.deltaTime * 20);
			}
		}
	}
	void OnTriggerEnter(Collider col) {
		if (col.tag == Constants.TAG_VEHICLE) {
			if (audio != null) {
				audio.Play();
			}
		}
	}
}
