/*
 * A spin zone for vehicles. On entry, multi is set to +1 or −1 according to whether the car faces
 * with this object's forward or against it. While the car stays inside, torque and a wheel-turn
 * amount passed to PlayerVehicle are scaled by force, which ramps toward 1. On exit, force is
 * reset to 0.
 */
using UnityEngine;

public class Spinner : MonoBehaviour {
	private float force;
	public float rotationSpeed = 10f;
	private float multi = 1f;

	void OnTriggerEnter (Collider col) {
		if (col.tag == "VEHICLE") {
			multi = 1f;
			if (Vector3.Dot(col.transform.forward, transform.forward) < 0) {
				multi = -1f;
			}
		}
	}
	void OnTriggerExit (Collider col) {
		if (col.tag == "VEHICLE") {
			force = 0f;
		}
	}
	void OnTriggerStay (Collider col) {
		if (col.tag == "VEHICLE") {
			col.rigidbody.AddTorque(transform.up * rotationSpeed * Time.deltaTime * Mathf.Clamp01(Vector3.Dot(col.transform.up, transform.up)) * multi * force, ForceMode.VelocityChange);
			PlayerVehicle pv = col.gameObject.GetComponent<PlayerVehicle>();
			pv.AddWheelTurnSpin(rotationSpeed * multi * force, 70f);
			// The ramp runs at 2 per second, so force goes from 0 to 1 in 0.5 s. It is updated
			// after use, so the first frame inside adds no torque.
			force = Mathf.MoveTowards(force, 1, Time.deltaTime * 2);
		}
	}
}
