/*
 * A jump pad that spins the car. On entry, it clears the car's spin, launches it along this
 * object's up, plays the sound, and applies a yaw torque. The sign of the torque depends on
 * whether the car faces with or against this object, and its size is scaled by how upright the car
 * is. The rigidbody is remembered so that Update can add one more torque, at a tenth of the
 * strength, 0.15 s later. A second car entering first overwrites rig, multi and waitTimer.
 */
using UnityEngine;

public class JumpSpinner : MonoBehaviour {
	private Rigidbody rig;
	private float waitTimer;
	public float jumpForce = 10f;
	public float rotationSpeed = 10f;
	private float multi = 1f;

	void OnTriggerEnter (Collider col) {
		if (col.tag == "VEHICLE") {
			col.rigidbody.angularVelocity = Vector3.zero;
			col.rigidbody.AddForce(transform.up * jumpForce, ForceMode.VelocityChange);
			audio.Play();
			multi = 1f;
			if (Vector3.Dot(col.transform.forward, transform.forward) < 0) {
				multi = -1f;
			}
			col.rigidbody.AddTorque(transform.up * rotationSpeed * Mathf.Clamp01(Vector3.Dot(col.transform.up, transform.up)) * multi, ForceMode.VelocityChange);
			rig = col.rigidbody;
			waitTimer = Time.time + 0.15f;
		}
	}

	void Update () {
		// Runs only once per launch, because rig is cleared after the follow-up torque.
		if (rig && waitTimer < Time.time) {
			rig.AddTorque(transform.up * rotationSpeed * .1f * Mathf.Clamp01(Vector3.Dot(rig.transform.up, transform.up)) * multi, ForceMode.VelocityChange);
			rig = null;
		}
	}
}
