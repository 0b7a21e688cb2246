/*
 * A booster trigger. While a VEHICLE-tagged collider stays inside, it pushes the vehicle along
 * this object's forward axis. On entry, it plays the attached audio, but only if the vehicle is
 * moving with that axis.
 */
using UnityEngine;

public class Forcer : MonoBehaviour {
	private float timer;
	public float force = 80;

	void OnTriggerStay(Collider col) {
		if (col.tag == Constants.TAG_VEHICLE) {
			Vector3 carForward = col.transform.forward;
			if (col.rigidbody != null) {
				carForward = Vector3.Normalize(col.rigidbody.velocity);
			}
			// The scaler is the cosine between the boost axis and the direction of travel, clamped
			// to 0..1. A car moving at 60° to the axis gets half force, and one moving across or
			// backwards gets none. A stopped car normalizes to a zero vector and also gets none.
			float scaler = Mathf.Clamp01(Vector3.Dot(transform.forward, carForward));
			col.rigidbody.AddForce(transform.forward * force * Time.deltaTime * scaler, ForceMode.VelocityChange);
		}
	}
	void OnTriggerEnter(Collider col) {
		if (col.tag == "VEHICLE" && audio != null) {
			Vector3 carForward = col.transform.forward;
			if (col.rigidbody != null) {
				carForward = Vector3.Normalize(col.rigidbody.velocity);
			}
			if (Vector3.Dot(transform.forward, carForward) > 0f) {
				audio.Play();
			}
		}
	}
}
