/*
 * Handles a car's first crash. It stops the car's path following and plays a crash sound chosen by
 * impact speed. It then hands the car's rigidbody to physics and flings it with velocity, lift and
 * spin scaled by the mass ratio against the crasher.
 */
using UnityEngine;

public class CarCrasher : MonoBehaviour
{
    public bool crashed;

    public void Crash(Rigidbody crasher, Vector3 vel)
    {
        if(!crashed)
        {   
            PathFollowerBridge pathFollower = GetComponent<PathFollowerBridge> ();
            if (pathFollower != null) {
                pathFollower.StopFollow();
            }
            crashed = true;

            if (this.rigidbody != null)
            {
				// A speed of 25 plays both the medium and big sounds, and 15 plays only medium.
				if(vel.magnitude >= 20.0f){
                    SoundManager.Instance.PlaySound("Crash_medium", this.gameObject);
                    SoundManager.Instance.PlaySound("Crash_big", this.gameObject);
                }
                else if(vel.magnitude >= 12.0f){
                    SoundManager.Instance.PlaySound("Crash_medium", this.gameObject);
                }
                else{
                    SoundManager.Instance.PlaySound("Crash_small", this.gameObject);
                }
				
                // AddForce moves a kinematic body only once it is made dynamic.
                rigidbody.isKinematic = false;
                rigidbody.useGravity = true;
				
                rigidbody.AddForce(vel, ForceMode.VelocityChange);
                // The lift is a third of the impact speed times this mass over the crasher's, so a
                // speed of 12 with equal masses gives 4 upward.
                rigidbody.AddForce(Vector3.up * vel.magnitude /3.0f * rigidbody.mass / crasher.mass, ForceMode.VelocityChange);
                rigidbody.AddTorque(Quaternion.AngleAxis(90.0f, transform.up) * Quaternion.AngleAxis(90.0f, transform.right) * vel * rigidbody.mass / crasher.mass, ForceMode.VelocityChange);

                // Unparenting stops a parent's movement from carrying the flung car.
                transform.parent = null;
            }
        }
    }
}
