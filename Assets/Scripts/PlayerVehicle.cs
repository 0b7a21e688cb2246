/*
 * Drives a four-wheel WheelCollider vehicle and scores its stunts. Update runs only while the game
 * is in the action phase: it calls ControlVehicle to turn GameManager input into motor torque,
 * brake torque and steering, then CheckAir to count grounded wheels. Those counts feed the
 * wheelie, air-time and rotation scores, which go to a ScoreShow found by tag. Checkpoints store
 * two respawn poses, and the stuck check in ControlVehicle teleports the car to one of them.
 * Braking is a latch: PressBrake sets it, Update applies a ramping brake each frame, and
 * ReleaseBrake clears it.
 */
using UnityEngine;
using System.Collections;

public class PlayerVehicle : MonoBehaviour
{
	// ********  Public stuff ********
	
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	
	/// <summary>
	/// Low-grip curves for wheels whose ground raycast hits a collider tagged "Ice"; both are built
	/// in Start.
	/// </summary>
	private WheelFrictionCurve iceSidewaysFriction;
	private WheelFrictionCurve iceForwardFriction;
	/// <summary>
	/// Copies of the front-left wheel's friction taken in Start, restored to all four wheels at the
	/// top of every ControlVehicle call.
	/// </summary>
	private WheelFrictionCurve initialSidewaysFriction;
	private WheelFrictionCurve initialForwardFriction;
	
	private float lastAirTime = 0;
	
	public Transform[] wheelTransforms;
	
	public GameObject trailHolderRight;
	public float EngineTorque = 300f;
	public float[] GearRatio;
	public int CurrentGear = 0;
	public float MaxEngineRPM = 3000f;
	public float MinEngineRPM = 1000f;
	
	/// <summary>
	/// Mean wheel rpm of all four wheels times the current gear ratio; rebuilt each ControlVehicle
	/// call and read by ShiftGears, AddWheelTurnSpin and GetRPM.
	/// </summary>
	private float EngineRPM;
	private bool brakeSoundPlayed = false;
	public float maxBrakeForce = 1f;
	
	public Transform centerOfMass;
	/// <summary>
	/// Base center of mass; ControlVehicle offsets it sideways from this each frame instead of
	/// adding to the last value.
	/// </summary>
	private Vector3 initialCOM = Vector3.zero;
	
	private bool playingSound = false;
	private float soundTimer;
	private const float LOOP_SOUND_TIME = 2.7f; // length of the longest sound         
	private AudioSource audioSource;
	
	// ********  Private variables ********
	
	private const float DEFAULT_BRAKE_TORQUE = 10.0f;	
	/// <summary>
	/// The only steering multiplier applied: a GameManager steer of 100 gives at most 7 degrees
	/// before the speed and ice factors.
	/// </summary>
	private const float MAX_STEER_ANG = 720.0f;
	private const float STEER_ADJUSTMENT_FACTOR = 0.07f;
	private bool startSoundPlayed = false;
	private bool engineStarted = false;
	private int soundGear = 0;
	
	/// <summary>
	/// Brake strength from 0 to 1, raised by Brake at one unit per second and reset to zero by
	/// ReleaseBrake.
	/// </summary>
	private float brakePower = 0.0f;
	private bool brakePressed = false;	
	private float lastAirTimer = 0.0f;
	private bool lastAir = false;
	/// <summary>
	/// Count of grounded wheels (0 to 4), written by CheckAir. ControlVehicle runs before CheckAir
	/// in Update, so its wheelie test reads the previous frame's count.
	/// </summary>
	private int groundFlag = 0;
	public int wheelieFlag = 0;
	private float lastWheelieTimer = 0.0f;
	private bool lastWheelie = false;
   		
	private Vehicle vehicle;
	private ScoreShow scoreTexts;
	
	public float startCameraHeight = 15.0f;
	public float idealCameraHeight = 3.0f;
	/// <summary>
	/// Stuck-reset countdown: lastMagnitudeTimer is the Time.time at which a slow, accelerating car
	/// gets teleported. magnitudeTimerLeft keeps the remaining time so it can be restored while the
	/// player is not accelerating.
	/// </summary>
	private float magnitudeTimerLeft = 4.0f;
	private float lastMagnitudeTimer = 4.0f;
    /// <summary>
    /// The newest checkpoint pose and the one before it; the stuck reset picks between the two.
    /// </summary>
    private Vector3 savePoint = Vector3.zero;
    private Quaternion saveRot = Quaternion.identity;	
    private Vector3 lastSavePoint = Vector3.zero;
    private Quaternion lastSaveRot = Quaternion.identity;    
    /// <summary>
    /// Front-left rpm beyond which all motor torque is cut, and the rpm that gives the top engine
    /// pitch.
    /// </summary>
    private float MaxWheelRPM = 550.0f;
    private float MinWheelRPMForSound = 20.0f;
	
	/// <summary>
	/// Seconds spent with no wheel grounded. It starts at -1 and is reset to 0 once two or more
	/// wheels touch, so a jump only counts as air after half a second.
	/// </summary>
	private float airTimer = -1f;
	private float wheelieTimer = -1f;
	/// <summary>
	/// Absolute degrees turned per axis during the current jump, summed from per-frame deltas
	/// against lastEulerRotation.
	/// </summary>
	private Vector3 airRotation = Vector3.zero;
	private Vector3 lastEulerRotation = Vector3.zero;
	/// <summary>
	/// Time.time before which air rotation is not added up; each chassis hit while airborne pushes
	/// it 0.3 s ahead.
	/// </summary>
	private float noStuntTimer = 0.0f;
    
	// ---------------------------
	
	public void CheckpointSave (Vector3 point,Quaternion rot)
	{
        // Shifts the saved poses back one slot, so a respawn can fall back to the previous
        // checkpoint when the car is stuck close to the newest one.
        lastSavePoint = savePoint;
        lastSaveRot = saveRot;
        savePoint = point;
        saveRot = rot;
	}  
	  	
	private void Start()
	{      		
		// WheelFrictionCurve is a struct, so the forward curve below starts as a copy of the
		// sideways one and changing it leaves the sideways curve as it is.
		iceSidewaysFriction = new WheelFrictionCurve();
		iceSidewaysFriction.asymptoteSlip = 400;
		iceSidewaysFriction.extremumSlip = 0.2f;
		iceSidewaysFriction.extremumValue = 400;
		iceSidewaysFriction.stiffness = 0.2f;
		
		iceForwardFriction = iceSidewaysFriction;
		iceForwardFriction.asymptoteSlip = 2000;
		iceForwardFriction.extremumSlip = 0.6f;
		iceForwardFriction.extremumValue = 2000;
		iceForwardFriction.stiffness = 0.6f;
		
		initialSidewaysFriction = FrontLeftWheel.sidewaysFriction;
		initialForwardFriction = FrontLeftWheel.forwardFriction;
		
		// Moves the physics center of mass to the marker transform's local position;
		// ControlVehicle shifts it sideways from this base later.
		rigidbody.centerOfMass = centerOfMass.localPosition;

        initialCOM = centerOfMass.localPosition;
		
		// Needs an object tagged "VEHICLE" with a Vehicle component; its chassisCollision flag and
		// camera targets are read every frame.
		vehicle = GameObject.FindGameObjectWithTag("VEHICLE").GetComponent<Vehicle>();
		
		FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		
		soundTimer = LOOP_SOUND_TIME;
        playingSound = false;
        audioSource = GetComponent<AudioSource>();
			
		// show a fancy camera animation at start lol thanks God it's that easy
		Camera.mainCamera.GetComponent<SmoothFollow>().offset.y = startCameraHeight;
		Camera.mainCamera.transform.position = transform.position;
		// Places the camera behind the car by the follow offset's z distance along the car's
		// forward axis, then lifts it and aims it at the car.
		Camera.mainCamera.transform.position = Camera.mainCamera.transform.position - transform.forward * Camera.mainCamera.GetComponent<SmoothFollow>().offset.z;
		Camera.main.GetComponent<SmoothFollow>().target = vehicle.cameraTarget.transform;
		Vector3 pos1 = Camera.mainCamera.transform.position;
		pos1.y = startCameraHeight;
		Camera.mainCamera.transform.position = pos1;
		Camera.mainCamera.transform.LookAt(transform);        
		
		// Both respawn slots start at the spawn pose, so the stuck reset has somewhere to go
		// before any checkpoint is reached.
		savePoint = lastSavePoint = this.transform.position;
		saveRot = lastSaveRot = this.transform.rotation; 
              
        // reset secret goal list
        GameManager.Instance.currentGoals = -1;
        GameManager.Instance.goalAreas.Clear();	
	}  
  		
	private void Update ()
    {                	
    	// emulate a little sudden height change after start
		Camera.mainCamera.GetComponent<SmoothFollow>().offset.y = Mathf.MoveTowards(Camera.mainCamera.GetComponent<SmoothFollow>().offset.y,idealCameraHeight,Time.deltaTime * 10.0f);		

		if (GameManager.Instance.stateManager.GetCurrentState() == GameManager.Instance.gameStates.actionPhase)
		{
			// check controls
			ControlVehicle();
						
			// The score display is looked up by tag every frame until one exists.
			if (scoreTexts == null)
			{
				GameObject scoreShowObject = GameObject.FindGameObjectWithTag("SCORESHOW");
				if (scoreShowObject != null)
				{
		        	scoreTexts = scoreShowObject.GetComponent<ScoreShow>();
				}
			}
			
			// A wheelie scores once it has lasted half a second. Its length is kept while it goes
			// on and paid out on the first frame it ends: 1.25 s gives "WHEELIE 1.25s. (50)" and
			// 50 points.
			if (wheelieTimer >= 0.5)
			{
				lastWheelie = true;
				lastWheelieTimer = wheelieTimer;
			}
			else
			{
				if (lastWheelie)
				{
					lastWheelie = false;
					// Sets GameManager's wheelie recharge to 5 after each scored wheelie.
					GameManager.Instance.wheelieRecharge = 5.0f;
					
					scoreTexts.Add("WHEELIE " + Mathf.Round(lastWheelieTimer * 100.0f) / 100.0f + "s. (" + Mathf.RoundToInt(lastWheelieTimer * 40.0f) + ")",Mathf.RoundToInt(lastWheelieTimer * 40.0f));					
				}
			}

			// air time & air rotation for air score (also, unable to do air stunts while hitting something)
			if(this.CheckAir())
			{
				lastAir = true;
				lastAirTimer = airTimer;
				
				Vector3 currentRotation = Vector3.zero;
				
				// no one likes silly players, bro, so here's a 0.3s timer between thing and crash
				// oh you move, YOU LOSE BUDDY
				if (vehicle.chassisCollision == true)
				{
					noStuntTimer = Time.time + 0.3f;
				}
				
				// Each axis delta is wrapped into -180 to 180 so crossing the 0/360 seam counts as
				// a small turn. From 350 to 10 degrees gives -340, which becomes +20. Only pitch
				// is made absolute, so yaw and roll in opposite directions cancel out.
				if (noStuntTimer < Time.time)
				{
					currentRotation.x = transform.localEulerAngles.x - lastEulerRotation.x;
					if (currentRotation.x > 180) currentRotation.x -= 360.0f;
					if (currentRotation.x < -180) currentRotation.x += 360.0f;
					
					currentRotation.y = transform.localEulerAngles.y - lastEulerRotation.y;
					if (currentRotation.y > 180) currentRotation.y -= 360.0f;
					if (currentRotation.y < -180) currentRotation.y += 360.0f;
					
					currentRotation.z = transform.localEulerAngles.z - lastEulerRotation.z;
					if (currentRotation.z > 180) currentRotation.z -= 360.0f;
					if (currentRotation.z < -180) currentRotation.z += 360.0f;
					
					currentRotation.x = Mathf.Abs(currentRotation.x);
					
					airRotation = airRotation + currentRotation;
				}
			}
			// calculate air score
			else
			{
				// Scores the jump once at least three wheels are grounded again. The air timer is
				// copied while airborne because CheckAir zeroes it on landing.
				if (lastAir && groundFlag > 2)
				{
					lastAir = false;	
							
					// Turns are rounded to whole counts: 270 degrees of roll or 300 of yaw counts
					// as one. A roll of 700 degrees rounds to 3, giving 3 × 3 × 350 = 3150 points
					// and "ROLL X3". A yaw of -400 rounds to -1, giving 200 points and "SPIN".
					float rollRotation = Mathf.Round(airRotation.z / 270.0f);
					float spinRotation = Mathf.Round(airRotation.y / 300.0f);
					int getScore = 0;
					string messagePlus = string.Empty;
					
					// calculate diffuse stunt points
					if (Mathf.Abs(rollRotation) > 0)
					{
						getScore = Mathf.RoundToInt(Mathf.Abs(rollRotation) * Mathf.Abs(rollRotation) * 350);		
						messagePlus = "ROLL (" + getScore + "p)";
						if (Mathf.Abs(rollRotation) > 1)
						{
							messagePlus = "ROLL X" + Mathf.Abs(rollRotation) + " (" + getScore + "p)";
						}
						
						scoreTexts.Add(messagePlus,getScore);
					}
					
					if (Mathf.Abs(spinRotation) > 0)
					{
						getScore = Mathf.RoundToInt(Mathf.Abs(spinRotation) * Mathf.Abs(spinRotation) * 200);		
						messagePlus = "SPIN (" + getScore + "p)";
						if (Mathf.Abs(spinRotation) > 1)
						{
							messagePlus = "SPIN X" + Mathf.Abs(spinRotation) + " (" + getScore + "p)";
						}
						
						scoreTexts.Add(messagePlus,getScore);
					}
					
					airRotation = Vector3.zero;
					
					// calculate air time score
					scoreTexts.Add("AIR " + Mathf.Round(lastAirTimer * 100.0f) / 100.0f + "s. (" + Mathf.RoundToInt(lastAirTimer * 20.0f) + "p)",Mathf.RoundToInt(lastAirTimer * 20.0f));
				}
			}

			// Stored every action-phase frame, not only in the air, so the first airborne delta is
			// measured from the last frame on the ground.
			lastEulerRotation = transform.localEulerAngles;
						
			// Plays the engine start sound and starts the engine loop music only once for the life
			// of this component.
			if (startSoundPlayed == false)
			{
                if (engineStarted == false)
                {
                    SoundManager.Instance.PlaySound("sfx_engineStart",this.gameObject);                                     
                    SoundManager.Instance.PlayMusic("engine_loop",GameManager.Instance.soundVolume);
					engineStarted = true;
				}
				
                startSoundPlayed = true;
			}
		}
		else
		{
            // Outside the action phase the engine loop music is stopped.
            if (SoundManager.Instance.GetMusicState())
            {
                SoundManager.Instance.StopMusic();
            }
		}
		
		// Runs in every state, so a pressed brake keeps ramping until ReleaseBrake is called.
		if (brakePressed)
		{
			this.Brake();
		}
    }
    
	private void ShiftGears ()
	{
		int tempGear = CurrentGear;
		
		// At or above MaxEngineRPM, picks the first gear, searching from index 0, whose ratio
		// keeps front-left rpm below the maximum. If none fits, the gear stays as it is.
		if (EngineRPM >= MaxEngineRPM)
		{
			tempGear = CurrentGear;
			
			for(int i = 0; i < GearRatio.Length; i++)
			{
				if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM)
				{
					tempGear = i;
					break;
				}
			}
			
			CurrentGear = tempGear;
		}
		
		// At or below MinEngineRPM, searches from the last gear down for the first ratio that
		// lifts front-left rpm above the minimum.
		if (EngineRPM <= MinEngineRPM)
		{
			tempGear = CurrentGear;
			
			for(int i = GearRatio.Length-1; i >= 0; i--)
			{
				if (FrontLeftWheel.rpm * GearRatio[i] > MinEngineRPM)
				{
					tempGear = i;
					break;
				}
			}
			
			CurrentGear = tempGear;
		}
	}
	
	/// <summary>
	/// Only sets the latch and plays the brake sound; the braking itself is done by Brake, called
	/// from Update each frame.
	/// </summary>
	public void PressBrake()
	{
		SoundManager.Instance.PlaySound("brakes",this.gameObject);
		SoundManager.Instance.StopLoopedSound();
		playingSound = false;
		brakePressed = true;		
	}
	
	private void Brake () 
	{           
		// Torque grows with brakePower, which rises by Time.deltaTime per frame from zero: full
		// 140 after one second. Gear index 1 is held until brakePower passes 0.5, then it becomes
		// 0.
		FrontLeftWheel.brakeTorque = 140.0f * brakePower;
		FrontRightWheel.brakeTorque = 140.0f * brakePower;
		
		BackLeftWheel.brakeTorque = 140.0f * brakePower;
		BackRightWheel.brakeTorque = 140.0f * brakePower;
		
		brakePower = Mathf.MoveTowards(brakePower,1.0f,Time.deltaTime);
		CurrentGear = Mathf.RoundToInt(Mathf.Lerp(1.0f,0.0f,brakePower));
        
		// destroy the trail when in low speed mode (looks bad lol)
		if (trailHolderRight.gameObject.GetComponentInChildren<ParticleSystem>() != null)
		{
			Object.Destroy(trailHolderRight.gameObject.GetComponentInChildren<ParticleSystem>());
		}
	}

	/// <summary>
	/// Applies the current brakePower at once without ramping it, so right after ReleaseBrake
	/// (power 0) it sets zero brake torque. It also forces gear 0.
	/// </summary>
	public void FullStop()
	{
		FrontLeftWheel.brakeTorque = 140.0f * brakePower;
		FrontRightWheel.brakeTorque = 140.0f * brakePower;
		
		BackLeftWheel.brakeTorque = 140.0f * brakePower;
		BackRightWheel.brakeTorque = 140.0f * brakePower;
		
		CurrentGear = 0;
		
		if (trailHolderRight.gameObject.GetComponentInChildren<ParticleSystem>() != null)
		{
			Object.Destroy(trailHolderRight.gameObject.GetComponentInChildren<ParticleSystem>());
		}
	}
	
	/// <summary>
	/// Front and rear wheels turn in opposite directions, which reverses when EngineRPM is zero or
	/// negative. The result is clamped to ±max. ControlVehicle overwrites the steer angles on its
	/// next call.
	/// </summary>
	public void AddWheelTurnSpin(float amount, float max)
	{
		// Time.deltaTime to make it framerate independant lol
		amount *= Time.deltaTime;
	
		// choose which way to spin depending on current rpm
		if (EngineRPM > 0.0f)
		{
			FrontLeftWheel.steerAngle += amount;
			FrontRightWheel.steerAngle += amount;
		
			BackLeftWheel.steerAngle -= amount;
			BackRightWheel.steerAngle -= amount;
		}
		else
		{	
			FrontLeftWheel.steerAngle -= amount;
			FrontRightWheel.steerAngle -= amount;
			
			BackLeftWheel.steerAngle += amount;
			BackRightWheel.steerAngle += amount;
		}
		
		// clamp the steering angle of every wheel to the given max
		FrontLeftWheel.steerAngle = Mathf.Clamp(FrontLeftWheel.steerAngle,-max,max);
		FrontRightWheel.steerAngle = Mathf.Clamp(FrontRightWheel.steerAngle,-max,max);
		
		BackLeftWheel.steerAngle = Mathf.Clamp(BackLeftWheel.steerAngle,-max,max);
		BackRightWheel.steerAngle = Mathf.Clamp(BackRightWheel.steerAngle,-max,max);
	}
	
	public void SetupWheelFriction(WheelCollider col, WheelFrictionCurve forward, WheelFrictionCurve sideways)
	{
		col.sidewaysFriction = sideways;
		col.forwardFriction = forward;
	}
	
	/// <summary>
	/// Restores the default brake on all four wheels and zeroes brakePower, so the next PressBrake
	/// ramps up from nothing.
	/// </summary>
	public void ReleaseBrake()
	{
		FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		
		BackLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		BackRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		
		brakePower = 0.0f;
		brakePressed = false;
	}
	
    public float GetRPM ()
    {
        return EngineRPM;
    }
	
	/// <summary>
	/// Lowers the volume by 0.05 per frame until it is at or below 0.1, about eighteen frames from
	/// full volume. It then restores the starting volume before stopping, so the next play is at
	/// normal loudness.
	/// </summary>
	IEnumerator StopSoundCoroutine ()
    {
        float volumeStart = audioSource.volume;
       
        do
        {
            audioSource.volume -= 0.05f;
            yield return null;
        }
        while(audioSource.volume > 0.1f);
       
        audioSource.volume = volumeStart;
        audioSource.Stop();
    }
	
	/// <summary>
	/// Stops the audio only when an AudioSource exists and the NGUI sound volume is above zero.
	/// </summary>
	public void StopSound ()
	{
		if (audioSource != null && NGUITools.soundVolume > 0.0f)
		{
	        audioSource.Stop();   
		}
	}
	
	private void ControlVehicle ()
	{
		// update the EngineRPM variable so that we know what effects to apply
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm + BackLeftWheel.rpm + BackRightWheel.rpm) / 4.0f * GearRatio[CurrentGear];	
		
		// rotate the wheel visuals
		for (int i = 0; i < wheelTransforms.Length; i++)
		{			
			// Visual wheel spin tracks engine rpm rather than each wheel's own rpm.
			wheelTransforms[i].Rotate(Vector3.right * EngineRPM * 0.8f * Time.deltaTime, Space.Self);
		}
		
		
        // wheelie
        if (GameManager.Instance.wheelie && groundFlag >= 2)
        {
        	float baseAdd = 60.0f * (1.0f - Mathf.Clamp01(rigidbody.velocity.magnitude / 180.0f));
        	
        	// push the front wheels up, less at higher speed
            rigidbody.AddForceAtPosition(FrontLeftWheel.transform.up * baseAdd,FrontLeftWheel.transform.position,ForceMode.Impulse);
            rigidbody.AddForceAtPosition(FrontRightWheel.transform.up * baseAdd,FrontRightWheel.transform.position,ForceMode.Impulse);
            
            // Torque is computed with the current gear before gear 1 is forced, and the rear
            // wheels get twice the front torque.
            FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];
            FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];
            
            BackLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * 2.0f;
            BackRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * 2.0f;            

			CurrentGear = 1;
                                
            // special led for top speed
            if (BackLeftWheel.rpm > MaxWheelRPM || BackRightWheel.rpm < -MaxWheelRPM)
            {
            	FrontLeftWheel.motorTorque = 0.0f;
	            FrontRightWheel.motorTorque = 0.0f;
	            
	            BackLeftWheel.motorTorque = 0.0f;
	            BackRightWheel.motorTorque = 0.0f;
            }
        }

		// revert back to initial friction
		SetupWheelFriction(FrontLeftWheel,initialForwardFriction,initialSidewaysFriction);
		SetupWheelFriction(FrontRightWheel,initialForwardFriction,initialSidewaysFriction);
		SetupWheelFriction(BackLeftWheel,initialForwardFriction,initialSidewaysFriction);
		SetupWheelFriction(BackRightWheel,initialForwardFriction,initialSidewaysFriction);
		
		float extraFrictionWheel0 = 1.0f;
		float extraFrictionWheel1 = 1.0f;	
		float extraFrictionWheel2 = 1.0f;
		float extraFrictionWheel3 = 1.0f;	
				
		// ----------------------------------
		// | Check if the wheels are on ground |
		// ----------------------------------
				
		RaycastHit hit = new RaycastHit();
		
		float up = Vector3.Dot(Vector3.up,transform.up);
		
		// Casts down from each wheel to twice the suspension distance plus the radius. A hit eases
		// the visual wheel toward the ground contact. A miss lets it hang at full suspension along
		// the body's up axis, scaled by how upright the body is.
		if (Physics.Raycast(FrontLeftWheel.transform.position,-transform.up,out hit,FrontLeftWheel.suspensionDistance * 2.0f + FrontLeftWheel.radius))
		{
			wheelTransforms[0].position = Vector3.Lerp(wheelTransforms[0].position,hit.point + transform.up * (FrontLeftWheel.suspensionDistance + FrontLeftWheel.radius),Time.deltaTime * 20.0f);
			
			if (hit.transform.tag == "Ice")
			{
				SetupWheelFriction(FrontLeftWheel,iceForwardFriction,iceSidewaysFriction);
				// A wheel on ice doubles its own steering angle below to make up for the low grip.
				extraFrictionWheel0 = 2.0f;
			}
		}
		else
		{
			wheelTransforms[0].position = Vector3.Lerp(wheelTransforms[0].position,FrontLeftWheel.transform.position - transform.up * FrontLeftWheel.suspensionDistance * up,Time.deltaTime * 20.0f);
		}
		
		if (Physics.Raycast(FrontRightWheel.transform.position,-transform.up,out hit,FrontRightWheel.suspensionDistance * 2.0f + FrontRightWheel.radius))
		{
			wheelTransforms[1].position = Vector3.Lerp(wheelTransforms[1].position,hit.point + transform.up * (FrontRightWheel.suspensionDistance + FrontRightWheel.radius),Time.deltaTime * 20.0f);
			
			if (hit.transform.tag == "Ice")
			{
				SetupWheelFriction(FrontRightWheel,iceForwardFriction,iceSidewaysFriction);
				extraFrictionWheel1 = 2.0f;
			}
		}
		else
		{
			wheelTransforms[1].position = Vector3.Lerp(wheelTransforms[1].position,FrontRightWheel.transform.position - transform.up * FrontRightWheel.suspensionDistance * up,Time.deltaTime * 20.0f);
		}
		
		if (Physics.Raycast(BackLeftWheel.transform.position,-transform.up,out hit,BackLeftWheel.suspensionDistance * 2.0f + BackLeftWheel.radius))
		{
			wheelTransforms[2].position = Vector3.Lerp(wheelTransforms[2].position,hit.point + transform.up * (BackLeftWheel.suspensionDistance + BackLeftWheel.radius),Time.deltaTime * 20.0f);
			
			if (hit.transform.tag == "Ice")
			{
				SetupWheelFriction(BackLeftWheel,iceForwardFriction,iceSidewaysFriction);
				extraFrictionWheel2 = 2.0f;
			}
		}
		else
		{
			wheelTransforms[2].position = Vector3.Lerp(wheelTransforms[2].position,BackLeftWheel.transform.position - transform.up * BackLeftWheel.suspensionDistance * up,Time.deltaTime * 20.0f);
		}
		
		if (Physics.Raycast(BackRightWheel.transform.position,-transform.up,out hit,BackRightWheel.suspensionDistance * 2.0f + BackRightWheel.radius))
		{
			wheelTransforms[3].position = Vector3.Lerp(wheelTransforms[3].position,hit.point + transform.up * (BackRightWheel.suspensionDistance + BackRightWheel.radius),Time.deltaTime * 20.0f);
			
			if (hit.transform.tag == "Ice")
			{
				SetupWheelFriction(BackRightWheel,iceForwardFriction,iceSidewaysFriction);
				extraFrictionWheel3 = 2.0f;
			}
		}
		else
		{
			wheelTransforms[3].position = Vector3.Lerp(wheelTransforms[3].position,BackRightWheel.transform.position - transform.up * BackRightWheel.suspensionDistance * up,Time.deltaTime * 20.0f);
		}
		
		
		// ----------------------------------
		// | Allows you to take turns at smaller rotation at higher speeds. |
		// ----------------------------------
		
		if (FrontLeftWheel.rpm >= 0.0f)
         {
            // Steering fades as the car speeds up: factor 1 at rest, 0.5 at 400 rpm, and its floor
            // of 0.05 from 760 rpm up. With steer 100 at 400 rpm, the front wheels get -3.5
            // degrees and the rear +1.75.
            float rpmModifier = Mathf.Clamp(1.0f - Mathf.Clamp01(Mathf.Abs(FrontLeftWheel.rpm) / 800.0f),0.05f,1.0f);
            FrontLeftWheel.steerAngle = -(STEER_ADJUSTMENT_FACTOR * GameManager.Instance.steer * rpmModifier * extraFrictionWheel0);
            FrontRightWheel.steerAngle = -(STEER_ADJUSTMENT_FACTOR * GameManager.Instance.steer * rpmModifier * extraFrictionWheel1);
                
            BackLeftWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * GameManager.Instance.steer * rpmModifier * extraFrictionWheel2 * 0.5f;
            BackRightWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * GameManager.Instance.steer * rpmModifier * extraFrictionWheel3 * 0.5f;
        }
        else
        {
            // Rolling backwards uses no speed fade; front and rear both take half the base angle,
            // with opposite signs.
            FrontLeftWheel.steerAngle = -(STEER_ADJUSTMENT_FACTOR * GameManager.Instance.steer * extraFrictionWheel0) * 0.5f;
            FrontRightWheel.steerAngle = -(STEER_ADJUSTMENT_FACTOR * GameManager.Instance.steer * extraFrictionWheel1) * 0.5f;
                
            BackLeftWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * GameManager.Instance.steer * extraFrictionWheel2 * 0.5f;
            BackRightWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * GameManager.Instance.steer * extraFrictionWheel3 * 0.5f;
        }
		        
		// ----------------------------------
		// | Shift the center of mass sideways by the suspension compression of each side |
		// ----------------------------------		
		float travel0 = 1.0f;
		float travel1 = 1.0f;
		float travel2 = 1.0f;
		float travel3 = 1.0f;
		
		WheelHit wheelHit;
		
		bool grounded0 = FrontLeftWheel.GetGroundHit(out wheelHit);
		if (grounded0)
		{
			Vector3 localPoint = FrontLeftWheel.transform.InverseTransformPoint(wheelHit.point);
			travel0 = (-localPoint.y - FrontLeftWheel.radius) / FrontLeftWheel.suspensionDistance;
		}
		bool grounded1 = FrontRightWheel.GetGroundHit(out wheelHit);
		if (grounded1)
		{
			Vector3 localPoint = FrontRightWheel.transform.InverseTransformPoint(wheelHit.point);
			travel1 = (-localPoint.y - FrontRightWheel.radius) / FrontRightWheel.suspensionDistance;
		}
		bool grounded2 = BackLeftWheel.GetGroundHit(out wheelHit);
		if (grounded2)
		{
			Vector3 localPoint = BackLeftWheel.transform.InverseTransformPoint(wheelHit.point);
			travel2 = (-localPoint.y - BackLeftWheel.radius) / BackLeftWheel.suspensionDistance;
		}
		bool grounded3 = BackRightWheel.GetGroundHit(out wheelHit);
		if (grounded3)
		{
			Vector3 localPoint = BackRightWheel.transform.InverseTransformPoint(wheelHit.point);
			travel3 = (-localPoint.y - BackRightWheel.radius) / BackRightWheel.suspensionDistance;
		}
		
		// Shifts the center of mass sideways by the difference in travel between right and left,
		// times 10. Left wheels at 0.2 and right at 0.6 give (0.4 + 0.4) / 2 × 10 = 4 units to the
		// right.
		Vector3 newCOM = initialCOM + Vector3.right * (((travel1 - travel0) + (travel3 - travel2)) / 2.0f) * 10.0f;
		rigidbody.centerOfMass = newCOM;
		Debug.DrawRay(transform.TransformPoint(newCOM),transform.forward * 2.0f, Color.magenta);

		// ----------------------------------
		// | Rotate our visual wheels!!                                                      |
		// ----------------------------------

		wheelTransforms[0].parent.rotation = transform.rotation * Quaternion.AngleAxis(FrontLeftWheel.steerAngle,transform.up);
        wheelTransforms[1].parent.rotation = transform.rotation * Quaternion.AngleAxis(FrontRightWheel.steerAngle,transform.up);
        
        wheelTransforms[2].parent.rotation = transform.rotation * Quaternion.AngleAxis(Mathf.Clamp(BackLeftWheel.steerAngle,-120.0f,120.0f),transform.up);
        wheelTransforms[3].parent.rotation = transform.rotation * Quaternion.AngleAxis(Mathf.Clamp(BackRightWheel.steerAngle,-120.0f,120.0f),transform.up);
        
		
		// ----------------------------------
		// | Set the Gears                                                                                  |
		// ----------------------------------
		
		ShiftGears();

        if (FrontLeftWheel.rpm > 0.0f)
        {
            // Engine music pitch rises by a third at MaxWheelRPM: 550 rpm gives 1.33. Pitch is
            // left as it is while rolling backwards.
            SoundManager.Instance.UpdateMusicPitch(1.0f + (FrontLeftWheel.rpm / MaxWheelRPM) / 3.0f);
        }
        
		soundTimer += Time.deltaTime;
        
		if (GameManager.Instance.accelerating && !GameManager.Instance.wheelie)
		{			
			// Remaining stuck time. It is saved here so the not-accelerating branch can pause the
			// countdown.
			magnitudeTimerLeft = (lastMagnitudeTimer - Time.time);
			
			// helps reset the vehicle if it gets stuck
			if (rigidbody.velocity.magnitude <= 0.5f)
			{    			
                if(lastMagnitudeTimer < Time.time)
				{
                    lastMagnitudeTimer = Time.time + 1.0f;
        			
               	    if (Vector3.Distance(transform.position,savePoint) >= 10.0f)
                    {                
                        transform.position = savePoint + Vector3.up * 2.0f;
                        transform.rotation = saveRot;                            
		            }
                    else
                    {
                        transform.position = lastSavePoint + Vector3.up * 2.0f;
                        transform.rotation = lastSaveRot;
                    }
                }
			}
			else
			{
				lastMagnitudeTimer = Time.time + 1.0f;
			}			
			
			// dem crazy physics
			Camera.mainCamera.GetComponent<SmoothFollow>().userRotationY = 0.0f;
								
			if (FrontLeftWheel.rpm > 20.0f && EffectManager.IsEffectPlaying(GameManager.Instance.prefabs.fxTrail,trailHolderRight) == false)
			{				
		    	EffectManager.PlayEffect(GameManager.Instance.prefabs.fxTrail,trailHolderRight,0.0f,false);      
			}

			// Downforce along the body's down axis that grows with speed.
			rigidbody.AddForce(-transform.up * rigidbody.velocity.magnitude);
			
			// GameManager gear 0 drives forward. The rear wheels get 30% of front torque, and a
			// light brake is applied while the car still rolls backwards.
			if (GameManager.Instance.currentGear == 0)
			{
				if(FrontLeftWheel.rpm < 0.0f)
				{
					FrontLeftWheel.brakeTorque = 20.0f;
					FrontRightWheel.brakeTorque = 20.0f;
			        BackLeftWheel.brakeTorque = 20.0f;
			        BackRightWheel.brakeTorque = 20.0f;
				}
				else
				{
					FrontLeftWheel.brakeTorque = FrontRightWheel.brakeTorque = BackLeftWheel.brakeTorque = BackRightWheel.brakeTorque = 0.0f;
				}

				FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];
		        FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];
		        BackLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear] ) * 0.3f;
		        BackRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear] ) * 0.3f;		        
				
				// play engine sound
				if (playingSound == false)
				{
					playingSound = true;
	                soundGear = 0;

				}
                else if (soundGear == 1)
                {
                    SoundManager.Instance.StopLoopedSound();
                    playingSound = false;
                }
				
				// While moving forward, the reverse camera modes switch back to their forward
				// ones: index 3 to the follow camera 0, and index 4 to camera 1, which is fixed to
				// the car at cameraTransform2.
				if(FrontLeftWheel.rpm >= 0.0f)
				{
					if(GameManager.Instance.GetCurrentCameraIndex() == 3)
					{
						GameManager.Instance.SetCurrentCameraIndex(0);
						
						Camera.mainCamera.GetComponent<SmoothFollow>().target = vehicle.cameraTarget.transform;
						Camera.mainCamera.transform.parent = null;
					}
					else if(GameManager.Instance.GetCurrentCameraIndex() == 4)
					{
						GameManager.Instance.SetCurrentCameraIndex(1);
						
						Camera.mainCamera.GetComponent<SmoothFollow>().target = null;
						Camera.mainCamera.transform.position = vehicle.cameraTransform2.position;
						Camera.mainCamera.transform.rotation = vehicle.cameraTransform2.rotation;
						Camera.mainCamera.transform.parent = vehicle.transform;
					}
				}
				

				brakeSoundPlayed = false;
			}
			else
			{
				// Any other GameManager gear reverses. While the car still rolls forward it gets
				// the default brake, and the brake sound plays once above 200 rpm with both front
				// wheels grounded. brakeSoundPlayed clears when forward drive resumes.
				if(FrontLeftWheel.rpm > 0.0f)
				{
					FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
					FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
			        BackLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
			        BackRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
					
					if (FrontRightWheel.rpm >= 200.0f && brakeSoundPlayed == false && FrontRightWheel.isGrounded && FrontLeftWheel.isGrounded)
					{
						SoundManager.Instance.PlaySound("brakes",this.gameObject);
						SoundManager.Instance.StopLoopedSound();
							
						brakeSoundPlayed = true;
					}
				}
				else
				{
					FrontLeftWheel.brakeTorque = FrontRightWheel.brakeTorque = BackLeftWheel.brakeTorque = BackRightWheel.brakeTorque = 0.0f;
				}

				FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * -0.6f;
	            FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * -0.6f;
		        BackLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * -0.2f;
		        BackRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * -0.2f;

				// Once rolling backwards, forward camera modes 0 and 1 switch to reverse modes 3
				// and 4, both targeting the reverse camera target and parented to the vehicle.
				if(FrontLeftWheel.rpm < 0.0f)
				{
					if(GameManager.Instance.GetCurrentCameraIndex() == 0)
					{
						GameManager.Instance.SetCurrentCameraIndex(3);
						
						Camera.mainCamera.GetComponent<SmoothFollow>().target = vehicle.cameraTargetReverse.transform;
						Camera.mainCamera.transform.parent = vehicle.transform;
					}
					else if(GameManager.Instance.GetCurrentCameraIndex() == 1)
					{
						GameManager.Instance.SetCurrentCameraIndex(4);
						
						Camera.mainCamera.GetComponent<SmoothFollow>().target = vehicle.cameraTargetReverse.transform;
						Camera.mainCamera.transform.parent = vehicle.transform;
					}
				}
	    	}
		    
	        // special led for top speed
			if (FrontLeftWheel.rpm > MaxWheelRPM || FrontLeftWheel.rpm < -MaxWheelRPM)
	        {
	        	FrontLeftWheel.motorTorque = 0.0f;
	            FrontRightWheel.motorTorque = 0.0f;
        	
	            BackLeftWheel.motorTorque = 0.0f;
	            BackRightWheel.motorTorque = 0.0f;
	        }
		}
        else
		{
            // Coasting: the engine loop stops when front-left rpm is nonzero but within ±20, and
            // only the front wheels get the default brake.
            if (GameManager.Instance.wheelie == false)
            {
				if ((FrontLeftWheel.rpm > 0.0f && FrontLeftWheel.rpm < MinWheelRPMForSound) || (FrontLeftWheel.rpm < 0.0f && FrontLeftWheel.rpm > -MinWheelRPMForSound))
				{            
					SoundManager.Instance.StopLoopedSound();
	            	playingSound = false;
				}
				
				FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
				FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;

                FrontLeftWheel.motorTorque = 0.0f;
                FrontRightWheel.motorTorque = 0.0f;
        		
                BackLeftWheel.motorTorque = 0.0f;
                BackRightWheel.motorTorque = 0.0f;
                
                // Freezes the stuck countdown while coasting by moving its deadline forward with
                // time.
                lastMagnitudeTimer = Time.time + magnitudeTimerLeft;
           }
		}
    }
    
	/// <summary>
	/// Counts grounded wheels into groundFlag, advances airTimer and wheelieTimer, and reports
	/// whether the car has been fully airborne for more than half a second.
	/// </summary>
	private bool CheckAir ()
	{
		bool returnValue = false;
		
		groundFlag = 0;        		       
		groundFlag += FrontLeftWheel.isGrounded ? 1 : 0;
		groundFlag += FrontRightWheel.isGrounded ? 1 : 0;
		
		// Holds the count of grounded front wheels only.
		int previousGroundFlag = groundFlag;
		
		wheelieFlag = 0;
		
		groundFlag += BackLeftWheel.isGrounded ? 1 : 0;
		groundFlag += BackRightWheel.isGrounded ? 1 : 0;
		
		// Since wheelieFlag was just set to 0, this makes it the total grounded count. Together
		// with zero grounded front wheels, a value of 2 means only the two rear wheels touch.
		wheelieFlag = groundFlag - wheelieFlag;
						
		if (groundFlag == 0)
		{
			// Air time only builds while the car moves faster than 1 m/s and the chassis isn't
			// touching anything. A single grounded wheel leaves the timer unchanged.
			if (rigidbody.velocity.magnitude > 1.0f && vehicle.chassisCollision == false)
			{
				airTimer += Time.deltaTime;
			}			
		}
		else if(groundFlag > 1)
		{		
			airTimer = 0.0f;
		}
		
		// for wheelies
		if (previousGroundFlag == 0 && wheelieFlag == 2)
		{
			// A rear-wheels-only pose only adds wheelie time above 3 m/s. Any other wheel pattern
			// resets it to zero, which ends the wheelie in Update.
			if (rigidbody.velocity.magnitude > 3.0f)
			{
				wheelieTimer += Time.deltaTime;
			}
		}
		else
		{
			wheelieTimer = 0.0f;
		}
		
		// air timer
		if (airTimer > 0.5f)
		{
			returnValue = true;
		}
		
		return returnValue;
	}		
}
