/*
 * Tests the track pieces, chase camera, traffic start trigger and simple kart. Each test builds
 * bare objects, sends them trigger, drag and click messages directly, and checks velocities,
 * rotations and wheel angles. Single frames come from Engine.Frame at Level.Step and longer spans
 * from Level.Run. The chase tests use the SmoothFollow on the main camera created by
 * Level.Managers and turn it through cameraMovement pads.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TrackTests
{
	// A piece of track at the origin facing +z, with a sound; the body is sent its trigger message.
	static T Piece<T>(Collider body, string message) where T : Component
	{
		// The AudioSource gets a clip so tests can check that the piece plays it. One frame passes
		// before the message is sent.
		GameObject piece = new GameObject(typeof(T).Name);
		piece.AddComponent<AudioSource>().clip = new AudioClip();
		T added = piece.AddComponent<T>();
		Engine.Frame(Level.Step);
		piece.SendMessage(message, body);
		return added;
	}

	[Fact]
	public void TrackPieces_ForcerBoostsAlongThePadWithSoundGoingItsWay()
	{
		Engine.Clear();
		Collider car = Host.Body();
		// The car moves along −z, against the pad's +z facing, so its stay adds nothing and plays
		// no sound. After entering again along +z, one stay adds 80 × Level.Step to z and starts
		// the sound.
		car.rigidbody.velocity = new Vector3(0, 0, -5);
		Forcer pad = Piece<Forcer>(car, "OnTriggerEnter");
		pad.gameObject.SendMessage("OnTriggerStay", car);
		Assert.False(pad.audio.isPlaying);
		Assert.Equal(-5f, car.rigidbody.velocity.z);
		car.rigidbody.velocity = new Vector3(0, 0, 5);
		pad.gameObject.SendMessage("OnTriggerEnter", car);
		pad.gameObject.SendMessage("OnTriggerStay", car);
		Assert.True(pad.audio.isPlaying);
		Assert.Equal(5f + 80 * Level.Step, car.rigidbody.velocity.z, 3);
	}

	[Fact]
	public void TrackPieces_ForcerXLiftsAndAlignsASidewaysCar()
	{
		Engine.Clear();
		Collider car = Host.Body();
		// Rolled 60° and turned 90°, the car's up has y = cos 60° = 0.5. One stay adds 80 ×
		// Level.Step along z and a fifth of that upward, and tips the car past 0.6.
		car.transform.rotation = Quaternion.AngleAxis(90, Vector3.up) * Quaternion.AngleAxis(60, Vector3.forward);
		Piece<ForcerX>(car, "OnTriggerStay");
		Assert.Equal(80 * Level.Step, car.rigidbody.velocity.z, 3);
		Assert.Equal(80 * Level.Step * 0.2f, car.rigidbody.velocity.y, 3);
		Assert.True(car.transform.up.y > 0.6f);
	}

	[Fact]
	public void TrackPieces_JumpSpinnerJumpsAndSpins()
	{
		Engine.Clear();
		Collider car = Host.Body();
		// The earlier spin of (3, 0, 0) is replaced outright: entry sets both velocity and spin to
		// (0, 10, 0) and plays the sound. Spin about y then rises to 11 over 0.2 seconds.
		car.rigidbody.angularVelocity = new Vector3(3, 0, 0);
		JumpSpinner pad = Piece<JumpSpinner>(car, "OnTriggerEnter");
		Assert.Equal(new Vector3(0, 10, 0), car.rigidbody.velocity);
		Assert.Equal(new Vector3(0, 10, 0), car.rigidbody.angularVelocity);
		Assert.True(pad.audio.isPlaying);
		Level.Run(0.2f);
		Assert.Equal(11f, car.rigidbody.angularVelocity.y, 3);
	}

	[Fact]
	public void TrackPieces_SpinnerSpinsTheCarAndItsWheels()
	{
		PlayerVehicle car = Host.Car();
		Spinner pad = Piece<Spinner>(car.collider, "OnTriggerEnter");
		// Ten frames of stay leave the car yawing positively, with front and back wheels steered
		// opposite ways.
		for (int i = 0; i < 10; i++)
		{
			Engine.Frame(Level.Step);
			pad.gameObject.SendMessage("OnTriggerStay", car.collider);
		}
		Assert.True(car.rigidbody.angularVelocity.y > 0);
		Assert.True(car.FrontLeftWheel.steerAngle < 0);
		Assert.True(car.BackLeftWheel.steerAngle > 0);
	}

	[Fact]
	public void TrackPieces_StraightenerTurnsTheCarUpright()
	{
		Engine.Clear();
		Collider car = Host.Body();
		// The body is rolled 80° and is brought back so that its up points along y after fifty
		// frames of stay.
		car.transform.rotation = Quaternion.AngleAxis(80, Vector3.forward);
		Straightener pad = Piece<Straightener>(car, "OnTriggerStay");
		for (int i = 0; i < 50; i++)
		{
			Engine.Frame(Level.Step);
			pad.gameObject.SendMessage("OnTriggerStay", car);
		}
		Assert.Equal(1f, car.transform.up.y, 3);
	}

	[Fact]
	public void TrackPieces_RotatorSpinsItsObject()
	{
		Engine.Clear();
		Rotator rotator = new GameObject("Rotator").AddComponent<Rotator>();
		// A rotate of 9 about y reaches 90° after one second, ten times its value.
		rotator.rotate = new Vector3(0, 9, 0);
		Level.Run(1f);
		Assert.Equal(90f, rotator.transform.localEulerAngles.y, 1);
	}

	/// <summary>
	/// Puts the target at the origin and starts the camera away at (10, 10, 10), so its easing can
	/// be seen.
	/// </summary>
	static SmoothFollow Chase()
	{
		Engine.Clear();
		Level.Managers();
		SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
		follow.target = new GameObject("Target").transform;
		follow.transform.position = new Vector3(10, 10, 10);
		return follow;
	}

	[Fact]
	public void ChaseCamera_EasesBehindTargetLooksAtItAndDragTurnsIt()
	{
		SmoothFollow follow = Chase();
		// Four seconds bring the camera to 3 above and 8 behind the target, facing it.
		Level.Run(4f);
		Assert.Equal(0f, Vector3.Distance(follow.transform.position, new Vector3(0, 3, -8)), 3);
		Assert.Equal(1f, Vector3.Dot(follow.transform.forward, Vector3.Normalize(new Vector3(0, -3, 8))), 3);

		GameObject pad = new GameObject("Pad");
		pad.AddComponent<cameraMovement>().turnSpeedLimit = 90;
		// A 90-pixel drag with turnSpeedLimit 90 swings the camera a quarter turn round the target
		// to (−8, 3, 0), keeping height 3 and distance 8. Dragging does not lock the view.
		Input.mousePosition = new Vector3(100, 100, 0);
		pad.SendMessage("OnDrag");
		Input.mousePosition = new Vector3(190, 100, 0);
		pad.SendMessage("OnDrag");
		Level.Run(4f);
		Assert.Equal(0f, Vector3.Distance(follow.transform.position, new Vector3(-8, 3, 0)), 3);
		Assert.False(follow.lockedView);
	}

	[Fact]
	public void ChaseCamera_DragLimitedReleaseResetsAndDoubleClickLocks()
	{
		Chase();
		GameObject pad = new GameObject("Pad");
		pad.AddComponent<cameraMovement>().turnSpeedLimit = 10;
		Input.mousePosition = new Vector3(100, 100, 0);
		pad.SendMessage("OnDrag");
		Input.mousePosition = new Vector3(150, 100, 0);
		pad.SendMessage("OnDrag");
		// The 50-pixel drag is held to the limit of 10. After release the next drag starts afresh,
		// so moving to x 0 leaves userRotationY at 10. A double click then locks the view.
		pad.SendMessage("OnPress", false);
		Input.mousePosition = new Vector3(0, 100, 0);
		pad.SendMessage("OnDrag");
		Assert.Equal(10f, SmoothFollow.Instance.userRotationY);
		pad.SendMessage("OnDoubleClick");
		Assert.True(SmoothFollow.Instance.lockedView);
	}

	[Fact]
	public void ChaseCamera_MaskedWallInTheWayMovesItIn()
	{
		SmoothFollow follow = Chase();
		// The wall at z −5 stands between the target and the rest point at (0, 3, −8). On layer 8
		// outside the mask it is ignored and the camera stays more than 8 away. Once the mask
		// includes layer 8, the camera is pulled in under 6.
		Collider wall = new GameObject("Wall").AddComponent<Collider>();
		wall.transform.position = new Vector3(0, 2, -5);
		wall.size = new Vector3(10, 10, 1);
		wall.gameObject.layer = 8;
		Level.Run(2f);
		Assert.True(Vector3.Distance(follow.transform.position, Vector3.zero) > 8);
		follow.mask = 1 << 8;
		Level.Run(2f);
		Assert.True(Vector3.Distance(follow.transform.position, Vector3.zero) < 6);
	}

	[Fact]
	public void TrafficStart_FirstEntryGivesWheelsTorqueByLevel()
	{
		Engine.Clear();
		Collider car = Host.Body();
		// Each trigger drives one wheel. Trigger 0 is entered at level 10 and again at level 15
		// yet keeps 80, so only its first entry sets torque. Trigger 1, first entered at level 15,
		// gives 25.
		triggerAiDrive[] triggers = new triggerAiDrive[2];
		for (int i = 0; i < 2; i++)
		{
			triggers[i] = new GameObject("Trigger").AddComponent<triggerAiDrive>();
			triggers[i].aiWheel = new List<WheelCollider> { new GameObject("Wheel").AddComponent<WheelCollider>() };
		}
		GameManager.Instance.currentLevelIndex = 10;
		triggers[0].gameObject.SendMessage("OnTriggerEnter", car);
		GameManager.Instance.currentLevelIndex = 15;
		triggers[0].gameObject.SendMessage("OnTriggerEnter", car);
		triggers[1].gameObject.SendMessage("OnTriggerEnter", car);
		Assert.Equal(80f, triggers[0].aiWheel[0].motorTorque);
		Assert.Equal(25f, triggers[1].aiWheel[0].motorTorque);
	}

	[Fact]
	public void SimpleCar_PushesTurnsByHeldSteerAndBrakes()
	{
		Engine.Clear();
		// A 1000 kg body with accelerating set, and a held while a SteerLeft is present, reaches
		// about 25 in half a second, heading and moving toward −x. PressBrake stops it at once.
		GameObject kart = new GameObject("Kart");
		kart.AddComponent<Rigidbody>().mass = 1000;
		PhyshicsMovement movement = kart.AddComponent<PhyshicsMovement>();
		new GameObject("Left").AddComponent<SteerLeft>();
		GameManager.Instance.accelerating = true;
		Input.SetKey("a", true);
		Level.Run(0.5f);
		Assert.Equal(25f, kart.rigidbody.velocity.magnitude, 0);
		Assert.True(kart.transform.forward.x < -0.1f);
		Assert.True(kart.rigidbody.velocity.x < -0.1f);
		movement.PressBrake();
		Assert.Equal(Vector3.zero, kart.rigidbody.velocity);
	}
}
