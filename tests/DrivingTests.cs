/*
 * Tests the player's driving. It covers motor and brake torque by gear and rpm, gear shifts, the
 * reverse cameras, returning a stuck car to its save point, steering input, ice friction, stunt
 * scoring in the air and on wheelies, and the wheelie push. Most tests start from Host.Car and set
 * GameManager fields and wheel rpm and grounding through Level.SetWheels. They then run the scene
 * for some seconds with Level.Run and check the wheels, the GameManager and the score label.
 * Expected values are written as the formulas that give them, such as rpm over 4.31 for motor
 * torque.
 */
using UnityEngine;
using Xunit;

public class DrivingTests
{
	/// <summary>
	/// Returns a car moving forward at 10 m/s with the accelerator held in the given gear and all
	/// four wheels at the given rpm and grounded, after 0.1 s of frames.
	/// </summary>
	static PlayerVehicle Accelerating(float rpm, int gear)
	{
		PlayerVehicle car = Host.Car();
		GameManager.Instance.accelerating = true;
		GameManager.Instance.currentGear = gear;
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Level.SetWheels(car, rpm, true);
		Level.Run(0.1f);
		return car;
	}

	/// <summary>
	/// Returns the label of a ScoreShow on an object tagged SCORESHOW; the stunt tests read their
	/// score texts from it.
	/// </summary>
	static UILabel ScoreLabel()
	{
		GameObject show = new GameObject("ScoreShow");
		show.tag = "SCORESHOW";
		ScoreShow score = show.AddComponent<ScoreShow>();
		score.label = show.AddComponent<UILabel>();
		return score.label;
	}

	[Fact]
	public void Driving_DriveTorqueMusicAndTrail()
	{
		PlayerVehicle car = Accelerating(300, 0);
		// In gear 0 the front wheels get rpm / 4.31 and the back wheels 0.3 of that: at 300 rpm
		// about 69.6 and 20.9.
		Assert.Equal(300f / 4.31f, car.FrontLeftWheel.motorTorque, 3);
		Assert.Equal(300f / 4.31f * 0.3f, car.BackRightWheel.motorTorque, 3);
		Assert.Equal(0, car.CurrentGear);
		Assert.True(SoundManager.Instance.GetMusicState());
		// Music pitch is expected at 1 + rpm / 550 / 3, so 300 rpm gives about 1.182.
		Assert.Equal(1f + 300f / 550f / 3f, SoundManager.Instance.GetComponent<AudioSource>().pitch, 3);
		Assert.True(EffectManager.IsEffectPlaying(GameManager.Instance.prefabs.fxTrail, car.trailHolderRight));

		// With the accelerator released, the motor torque falls to 0 and the front wheels hold a
		// brake torque of 10.
		GameManager.Instance.accelerating = false;
		Level.Run(0.04f);
		Assert.Equal(0f, car.FrontLeftWheel.motorTorque);
		Assert.Equal(10f, car.FrontRightWheel.brakeTorque);
	}

	[Fact]
	public void Driving_ReverseTorqueAndTopSpeedCut()
	{
		PlayerVehicle car = Accelerating(300, 1);
		// In gear 1 the torque is negative: -0.6 of rpm / 4.31 at the front and -0.2 at the back,
		// about -41.8 and -13.9 at 300 rpm.
		Assert.Equal(300f / 4.31f * -0.6f, car.FrontLeftWheel.motorTorque, 3);
		Assert.Equal(300f / 4.31f * -0.2f, car.BackLeftWheel.motorTorque, 3);
		// At 560 rpm both axles are expected to get no torque at all.
		Level.SetWheels(car, 560, true);
		Level.Run(0.04f);
		Assert.Equal(0f, car.FrontLeftWheel.motorTorque);
		Assert.Equal(0f, car.BackLeftWheel.motorTorque);
	}

	[Fact]
	public void Driving_GearsShiftUpAndDownWithEngineRpm()
	{
		PlayerVehicle car = Accelerating(500, 0);
		// car.CurrentGear goes up from 0 to 1 at 800 rpm and back down to 0 at 300 rpm.
		Level.SetWheels(car, 800, true);
		Level.Run(0.04f);
		Assert.Equal(1, car.CurrentGear);
		Level.SetWheels(car, 300, true);
		Level.Run(0.04f);
		Assert.Equal(0, car.CurrentGear);
	}

	[Fact]
	public void ReverseCamera_SwitchesWhileRollingBackInReverse()
	{
		// Negative rpm in gear 1 means rolling backwards. Camera index 3 follows
		// cameraTargetReverse, and driving forward in gear 0 restores index 0 and cameraTarget.
		PlayerVehicle car = Accelerating(-100, 1);
		Assert.Equal(3, GameManager.Instance.GetCurrentCameraIndex());
		Assert.Same(car.GetComponent<Vehicle>().cameraTargetReverse.transform, Camera.main.GetComponent<SmoothFollow>().target);
		GameManager.Instance.currentGear = 0;
		Level.SetWheels(car, 100, true);
		Level.Run(0.04f);
		Assert.Equal(0, GameManager.Instance.GetCurrentCameraIndex());
		Assert.Same(car.GetComponent<Vehicle>().cameraTarget.transform, Camera.main.GetComponent<SmoothFollow>().target);
	}

	[Fact]
	public void ReverseCamera_InsideViewSwitchesToFourAndBack()
	{
		PlayerVehicle car = Accelerating(100, 0);
		// From the inside view, index 1, reversing switches to index 4. Going forward again gives
		// index 1, with the main camera parented to the car.
		GameManager.Instance.SetCurrentCameraIndex(1);
		GameManager.Instance.currentGear = 1;
		Level.SetWheels(car, -100, true);
		Level.Run(0.04f);
		Assert.Equal(4, GameManager.Instance.GetCurrentCameraIndex());
		GameManager.Instance.currentGear = 0;
		Level.SetWheels(car, 100, true);
		Level.Run(0.04f);
		Assert.Equal(1, GameManager.Instance.GetCurrentCameraIndex());
		Assert.Same(car.transform, Camera.main.transform.parent);
	}

	[Fact]
	public void Unstick_StuckCarGoesAboveItsSavePoint()
	{
		PlayerVehicle car = Accelerating(300, 0);
		// The car stops at z 50 with the accelerator still held. It must stay there for 0.9 s and
		// be at (0, 3, 0) by 1.1 s.
		car.transform.position = new Vector3(0, 1, 50);
		car.rigidbody.velocity = Vector3.zero;
		Level.Run(0.9f);
		Assert.Equal(50f, car.transform.position.z);
		Level.Run(0.2f);
		Assert.Equal(new Vector3(0, 3, 0), car.transform.position);
	}

	[Fact]
	public void Unstick_UprightGoalPassedBecomesTheSavePoint()
	{
		PlayerVehicle car = Accelerating(300, 0);
		GoalArea last = Level.Goal("Last", new Vector3(0, 1, 90));
		last.gameObject.SetActive(false);
		GoalArea goal = Level.Goal("Goal", new Vector3(0, 1, 40));
		goal.nextGoal = last;
		Level.Run(0.04f);
		// The goal at z 40 is passed first. The later CheckpointSave at z 60 must not win, because
		// the stuck car returns to (0, 3, 40).
		goal.gameObject.SendMessage("OnTriggerEnter", car.collider);
		car.transform.position = new Vector3(0, 1, 60);
		car.CheckpointSave(car.transform.position, Quaternion.identity);
		car.rigidbody.velocity = Vector3.zero;
		Level.Run(1.1f);
		Assert.Equal(new Vector3(0, 3, 40), car.transform.position);
	}

	[Fact]
	public void Steering_RampsTurnsTheWheelsAndRecentres()
	{
		PlayerVehicle car = Host.Car();
		new GameObject("Left").AddComponent<SteerLeft>();
		// Holding a with a SteerLeft present raises steer to about 180 after 0.3 s and caps it at
		// 360 by 0.7 s. The front wheels turn -0.07 degrees per steer unit, -25.2 at 360. Steer is
		// back to 0 within 0.4 s of release.
		Input.SetKey("a", true);
		Level.Run(0.3f);
		Assert.Equal(180f, GameManager.Instance.steer, 2);
		Level.Run(0.4f);
		Assert.Equal(360f, GameManager.Instance.steer);
		Assert.Equal(-0.07f * 360, car.FrontLeftWheel.steerAngle, 3);
		Assert.Equal(-0.07f * 360, car.FrontRightWheel.steerAngle, 3);
		Input.SetKey("a", false);
		Level.Run(0.4f);
		Assert.Equal(0f, GameManager.Instance.steer);
	}

	[Fact]
	public void Steering_LeftAndRightDoNotFightAndHighRpmTurnsLess()
	{
		PlayerVehicle car = Host.Car();
		new GameObject("Left").AddComponent<SteerLeft>();
		GameObject right = new GameObject("Right");
		right.AddComponent<SteerRight>();
		// Pressing right through OnPress drives steer to -360. At 400 rpm the front wheels turn
		// half as far, 12.6 degrees. After right is released, holding a brings steer to 360 within
		// 0.8 s.
		right.SendMessage("OnPress", true);
		Level.SetWheels(car, 400, true);
		Level.Run(0.7f);
		Assert.Equal(-360f, GameManager.Instance.steer);
		Assert.Equal(0.07f * 360 * 0.5f, car.FrontLeftWheel.steerAngle, 3);
		right.SendMessage("OnPress", false);
		Input.SetKey("a", true);
		Level.Run(0.8f);
		Assert.Equal(360f, GameManager.Instance.steer);
	}

	[Fact]
	public void Brakes_PressRaisesTorqueDropsGearAndTrailThenRelease()
	{
		PlayerVehicle car = Accelerating(300, 0);
		GameManager.Instance.accelerating = false;
		Level.SetWheels(car, 0, true);
		// With the accelerator off and the wheels stopped, PressBrake must play the brakes sound,
		// reach a back brake torque of 140 within 1.1 s, drop to gear 0 and stop the trail.
		// ReleaseBrake brings both axles back to 10.
		car.CurrentGear = 1;
		string log = Host.Output(() =>
		{
			car.PressBrake();
			Level.Run(1.1f);
		});
		Assert.Contains("sound: brakes", log);
		Assert.Equal(140f, car.BackLeftWheel.brakeTorque);
		Assert.Equal(0, car.CurrentGear);
		Assert.False(EffectManager.IsEffectPlaying(GameManager.Instance.prefabs.fxTrail, car.trailHolderRight));
		car.ReleaseBrake();
		Level.Run(0.04f);
		Assert.Equal(10f, car.BackLeftWheel.brakeTorque);
		Assert.Equal(10f, car.FrontLeftWheel.brakeTorque);
	}

	[Fact]
	public void Brakes_FullStopDropsGearAndTrail()
	{
		PlayerVehicle car = Accelerating(300, 0);
		car.CurrentGear = 2;
		car.FullStop();
		Assert.Equal(0, car.CurrentGear);
		Assert.False(EffectManager.IsEffectPlaying(GameManager.Instance.prefabs.fxTrail, car.trailHolderRight));
	}

	/// <summary>
	/// Puts a unit-size collider tagged Ice at the given point; the tests place it just under one
	/// wheel of the car from Host.Car.
	/// </summary>
	static void Ice(Vector3 position)
	{
		GameObject ice = new GameObject("Ice");
		ice.tag = "Ice";
		ice.AddComponent<Collider>();
		ice.transform.position = position;
	}

	[Fact]
	public void Ice_BackWheelOnIceTakesIceFrictionAndDoublesItsSteer()
	{
		PlayerVehicle car = Host.Car();
		Ice(new Vector3(-1, -0.5f, -1.5f));
		// Steer 100 turns the dry back-right wheel 3.5 degrees and the iced back-left twice that,
		// 7. The iced wheel also gets sideways stiffness 0.2.
		GameManager.Instance.steer = 100;
		Level.Run(0.04f);
		Assert.Equal(0.2f, car.BackLeftWheel.sidewaysFriction.stiffness);
		Assert.Equal(7f, car.BackLeftWheel.steerAngle, 3);
		Assert.Equal(3.5f, car.BackRightWheel.steerAngle, 3);
	}

	[Fact]
	public void Ice_FrontRightWheelOnIceTurnsItsOwnVisualWheel()
	{
		PlayerVehicle car = Host.Car();
		Ice(new Vector3(1, -0.5f, 1.5f));
		GameManager.Instance.steer = 100;
		Level.Run(0.04f);
		// The iced front-right wheel turns -14 and the dry front-left -7. Their visual wheel
		// parents read 346 and 353, because local Euler angles are checked in the 0 to 360 range.
		Assert.Equal(-14f, car.FrontRightWheel.steerAngle, 3);
		Assert.Equal(-7f, car.FrontLeftWheel.steerAngle, 3);
		Assert.Equal(346f, car.wheelTransforms[1].parent.localEulerAngles.y, 2);
		Assert.Equal(353f, car.wheelTransforms[0].parent.localEulerAngles.y, 2);
	}

	/// <summary>
	/// Grounds the car at 10 m/s for 0.04 s and then lifts it for the given number of frames. From
	/// frame 30 on, each frame turns it by turnPerFrame about its own axes. It then grounds the car
	/// again for 0.1 s so that it lands.
	/// </summary>
	static void Fly(PlayerVehicle car, int frames, Vector3 turnPerFrame)
	{
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Level.SetWheels(car, 0, true);
		Level.Run(0.04f);
		Level.SetWheels(car, 0, false);
		for (int i = 0; i < frames; i++)
		{
			if (i >= 30)
			{
				car.transform.Rotate(turnPerFrame, Space.Self);
			}
			Engine.Frame(Level.Step);
		}
		Level.SetWheels(car, 0, true);
		Level.Run(0.1f);
	}

	[Fact]
	public void StuntScore_AirThenLandingScores()
	{
		PlayerVehicle car = Host.Car();
		UILabel label = ScoreLabel();
		// 50 frames read as 1 s, and later 66 frames read as 1.32 s, which matches steps of 0.02
		// s. Air scores 20 points per second, so 1.32 s gives 26.
		Fly(car, 50, Vector3.zero);
		Assert.Equal("AIR 1s. (20p)", label.text);
		Assert.Equal(20, GameManager.Instance.score);
	}

	[Fact]
	public void StuntScore_RollAndSpinAddToAirAndShortHopScoresNothing()
	{
		PlayerVehicle car = Host.Car();
		UILabel label = ScoreLabel();
		Fly(car, 20, Vector3.zero);
		Assert.Equal(0, GameManager.Instance.score);
		// A 20-frame hop scores nothing. 36 turned frames of 10 degrees about z make 360 degrees
		// and score ROLL 350; the same about y scores SPIN 200. Each stunt adds 26 points for its
		// air time.
		Fly(car, 66, new Vector3(0, 0, 10));
		Assert.Equal(350 + 26, GameManager.Instance.score);
		Assert.Equal("ROLL (350p)\nAIR 1.32s. (26p)", label.text);
		Fly(car, 66, new Vector3(0, 10, 0));
		Assert.Equal(376 + 200 + 26, GameManager.Instance.score);
		Assert.Equal("SPIN (200p)\nAIR 1.32s. (26p)", label.text);
	}

	[Fact]
	public void StuntScore_WheelieOfHalfASecondScoresAndRecharges()
	{
		PlayerVehicle car = Host.Car();
		UILabel label = ScoreLabel();
		// Front wheels up and back wheels down for 0.6 s at 10 m/s, then all down. This scores
		// WHEELIE 0.6s at 40 per second, which is 24, and sets wheelieRecharge to 5.
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		car.FrontLeftWheel.isGrounded = car.FrontRightWheel.isGrounded = false;
		car.BackLeftWheel.isGrounded = car.BackRightWheel.isGrounded = true;
		Level.Run(0.6f);
		Level.SetWheels(car, 0, true);
		Level.Run(0.04f);
		Assert.Equal("WHEELIE 0.6s. (24)", label.text);
		Assert.Equal(24, GameManager.Instance.score);
		Assert.Equal(5f, GameManager.Instance.wheelieRecharge);
	}

	[Fact]
	public void WheeliePower_PushesFrontUpAndDoublesBackTorque()
	{
		PlayerVehicle car = Host.Car();
		// With wheelie on and all wheels grounded at 100 rpm, the body must be pushed upward past
		// 100 m/s within 0.04 s. The back wheels must get twice the front torque.
		GameManager.Instance.wheelie = true;
		Level.SetWheels(car, 100, true);
		Level.Run(0.04f);
		Assert.True(car.rigidbody.velocity.y > 100);
		Assert.Equal(2 * car.FrontLeftWheel.motorTorque, car.BackLeftWheel.motorTorque, 3);
		Assert.NotEqual(0f, car.FrontLeftWheel.motorTorque);
	}

	[Fact]
	public void WheeliePower_NeedsTwoWheelsDown()
	{
		PlayerVehicle car = Host.Car();
		// With only one back wheel down there is no upward push and no back motor torque.
		GameManager.Instance.wheelie = true;
		car.BackLeftWheel.isGrounded = true;
		Level.Run(0.04f);
		Assert.Equal(0f, car.rigidbody.velocity.y);
		Assert.Equal(0f, car.BackLeftWheel.motorTorque);
	}
}
