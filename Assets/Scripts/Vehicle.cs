/*
 * Handles the player vehicle's collisions. It counts contacts with other objects to set
 * chassisCollision. A collision tagged InstantDeath plays an effect and ends in defeat a second
 * later. Hitting a CarCrasher car knocks it. Update records the velocity each frame, so a crash
 * uses the speed from before the physics response. The crash hands the car this body and a
 * combined velocity, and pushes the player back by an amount that grows as the hit becomes
 * head-on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Vehicle : MonoBehaviour {
	
	private const float INSTANT_LOSE_SPEED_THREASHOLD = 150;
	private const float MAX_HEALTH = 3;
	private const float DAMAGE_PER_HIT = 1;

    private float speed;

    public GameObject cameraTarget;
    public GameObject cameraTargetReverse;

	public bool chassisCollision;

	public Transform cameraTransform1;
	public Transform cameraTransform2;
	public Transform cameraTransform3;
	
	public Transform cameraTransformReverse;

	private PlayerVehicle playerVehicle;

	public Renderer chasisRenderer; 
	

	private bool crashTriggered = false;
	private bool hasCollided = false;

	private float currentHealth = MAX_HEALTH;

	private int collisions = 0;
    private Vector3 lastVel = Vector3.zero;


    // Use this for initialization
    void Start () {
		currentHealth = MAX_HEALTH;
		playerVehicle = this.GetComponent<PlayerVehicle>();

    }

	

    // Update is called once per frame
    void Update () {
        if (!hasCollided)
            lastVel = this.rigidbody.velocity;
		
		// True while at least one counted contact is ongoing.
		if(collisions > 0){
			chassisCollision = true;
		} else {
			chassisCollision = false;

		}
    }

	void OnCollisionEnter(Collision other) {

		// Comparing roots leaves the vehicle's own child colliders out of the count;
		// OnCollisionExit uses the same test so the count stays balanced.
		if (other.transform.root != this.transform){
			collisions++;
		}


		// crashTriggered allows only one effect and one defeat coroutine.
		if(other.transform.tag == "InstantDeath" && (!crashTriggered)){

			EffectManager.PlayUnparentedEffect(GameManager.Instance.prefabs.fxCrash, transform.position);
			crashTriggered = true;
			StartCoroutine(CrashCoroutine());
		}
		CarCrasher carCrasher = other.gameObject.GetComponent<CarCrasher>();
		PathFollowerBridge pathFollower = other.gameObject.GetComponent<PathFollowerBridge>();
		
		
		// Falls back to the parent when the collider sits on a child of the traffic car.
		if(carCrasher == null && other.transform.parent != null)
			carCrasher = other.transform.parent.gameObject.GetComponent<CarCrasher>();
		
		if(pathFollower == null && other.transform.parent != null)
			pathFollower = other.transform.parent.gameObject.GetComponent<PathFollowerBridge>();
		
		if(carCrasher != null && !carCrasher.crashed)
		{
			Vector3 v = Vector3.zero;
			
			if(pathFollower != null)
			{
				v = other.transform.forward * pathFollower.speed;
			}
			
			float dotMultiplier = 0.0f;
			
			if(pathFollower != null)
			{
				// 1 - clamp01(-dot) is 1 when both face the same way or are perpendicular, and 0
				// head-on (dot -1), so only non-head-on hits add the car's own velocity.
				dotMultiplier = 1.0f - Mathf.Clamp01(-Vector3.Dot(this.transform.forward, other.transform.forward));
			}
			
			carCrasher.Crash(this.rigidbody, lastVel + dotMultiplier * v);
			
			// Head-on hits (dot -1) change the player's velocity by the full -v; same-direction
			// hits add nothing.
			this.rigidbody.AddForce(v * -Mathf.Clamp01(-Vector3.Dot(this.transform.forward, other.transform.forward)), ForceMode.VelocityChange);
		}


        // The crash sound plays only for an OBSTACLE hit at a pre-impact speed of 10 or more.
        if (lastVel.magnitude >= 10.0f && other.gameObject.tag == "OBSTACLE")
        {
			SoundManager.Instance.StopLoopedSound();
			SoundManager.Instance.PlaySound("crash", this.gameObject);
        }

    }

	void OnCollisionExit(Collision other){
		hasCollided = false;
		if (other.transform.root != this.transform){
			collisions--;
		}
	}


    private void OnCollisionStay()
    {
    }



	IEnumerator CrashCoroutine()
	{
		// The one-second wait lets the crash effect play before the defeat state is pushed and the
		// camera is reset to index 0.
		yield return new WaitForSeconds(1.0f);

		GameManager.Instance.stateManager.PushState(GameManager.Instance.gameStates.defeat);
		SoundManager.Instance.StopLoopedSound();
		GameManager.Instance.SetCurrentCameraIndex(0);
	}
}
