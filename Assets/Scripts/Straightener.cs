using UnityEngine;

/// <summary>
/// While a vehicle stays inside, eases its roll toward this object's up without changing its
/// heading.
/// </summary>
public class Straightener : MonoBehaviour {
	void OnTriggerStay(Collider col) {
		if (col.tag == "VEHICLE") {
			col.transform.rotation = Quaternion.Slerp(col.transform.rotation, Quaternion.LookRotation(col.transform.forward, transform.up), Time.deltaTime * 10);
		}
	}
}
