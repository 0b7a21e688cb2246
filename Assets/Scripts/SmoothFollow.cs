/*
 * Chase camera that eases toward a point offset along the target's own axes, optionally turned
 * around the target's up axis, and reacts when geometry on the masked layers blocks the view. The
 * static Instance refers to the most recently awakened component.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public LayerMask mask;
	public Vector3 offset;
	public Vector3 lookOffset;
	public float distance = 8.0f;
	public float height = 4.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	public static SmoothFollow Instance;
	
	public bool lockedView = true;
	public float userRotationY = 0;
	Vector3 upLerp = Vector3.zero;
	
	void Awake() {
		Instance = this;
	}
	
	float correctionOffsetY;
	float correctionOffsetZ;
	
	void LateUpdate() {
		if(target != null) {
			// offset.z is subtracted, so a positive z puts the camera behind the target.
			Vector3 localOffset = offset.x * target.right + offset.y * target.up - offset.z * target.forward;

			Vector3 pos = target.position + Quaternion.AngleAxis(userRotationY, target.up) * localOffset;

			RaycastHit hit;

			// If the hit surface faces the target's forward and the target tilts upward, the
			// camera is raised and pushed by amounts that scale with that tilt; otherwise it snaps
			// to the hit point.
			if(Physics.Linecast(target.position,pos, out hit, mask)) {
				float angleNormal = Vector3.Dot(hit.normal,target.forward);
				float angle = Vector3.Dot(target.forward,Vector3.up);
				if(angleNormal >= 0.2f && angle > 0.2f){
					correctionOffsetY = 5f*angle;
					correctionOffsetZ = offset.z*angle;
				}else{
					correctionOffsetY = correctionOffsetZ = 0;
					transform.position =  hit.point;
				}
			} else {
				correctionOffsetY = correctionOffsetZ = 0;
			}
			
			transform.position = Vector3.Lerp(transform.position,pos+target.up*correctionOffsetY+target.forward*correctionOffsetZ,Time.deltaTime*5.0f);
		
			// When the target is nearly on its side or upside down, the look uses the smoothed up
			// vector, so the camera's roll follows the target's tilt gradually.
			if(Vector3.Dot(Vector3.up,target.up) < 0.3f && correctionOffsetY == 0){
				transform.rotation = Quaternion.LookRotation(target.position-transform.position,upLerp);
			}else{
				transform.LookAt(target.position + lookOffset.x*target.right + lookOffset.y*target.up + lookOffset.z*target.forward);		
			}
			
			upLerp = Vector3.Lerp(upLerp,target.up,Time.deltaTime*10);
			
		}
	}
}
