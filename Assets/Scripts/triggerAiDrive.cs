/*
 * On the first trigger entry by anything, it sets motor torque on every listed AI wheel: 80 for
 * level index 10 and 25 for index 15. Other levels leave the torque unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class triggerAiDrive : MonoBehaviour
{

	public List<WheelCollider> aiWheel;
	bool triggered;


	void OnTriggerEnter()
	{
		if (!triggered) {
			triggered = true;
			foreach (WheelCollider col in aiWheel) {
				switch (GameManager.Instance.currentLevelIndex) {
					case 10:
									col.motorTorque = 80;
									break;
					case 15:
									col.motorTorque = 25;
									break;
				}
			}
		}
	}

}
