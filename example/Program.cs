// The host's part: builds one level in code the way a scene would hold it, steps frames, feeds in what a
// player and the physics engine would, and prints what the game's own classes did.
using UnityEngine;

public static class Program
{
	const float Step = 0.02f;

	static WheelCollider[] wheels = new WheelCollider[4];

	static void Main()
	{
		// Managers, effects, sounds and the camera.
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		game.prefabs.fxCrash = new GameObject("fxCrash");
		game.prefabs.fxCrash.AddComponent<ParticleSystem>();
		game.prefabs.fxTrail = new GameObject("fxTrail");
		game.prefabs.fxTrail.AddComponent<ParticleSystem>();
		SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		string[] clips = { "sfx_engineStart", "engine_loop", "brakes", "crash", "Crash_small", "Crash_medium", "Crash_big" };
		sound.sounds = new AudioClip[clips.Length];
		for (int i = 0; i < clips.Length; i++)
		{
			sound.sounds[i] = new AudioClip();
			sound.sounds[i].name = clips[i];
		}
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<SmoothFollow>().offset = new Vector3(0, 3, 8);

		// The player car, before the goals: its Start clears the goal list.
		GameObject car = new GameObject("Car");
		car.tag = "VEHICLE";
		car.transform.position = new Vector3(0, 1, 0);
		Rigidbody body = car.AddComponent<Rigidbody>();
		Collider carBox = car.AddComponent<Collider>();
		carBox.size = new Vector3(2, 1, 4);
		Vehicle vehicle = car.AddComponent<Vehicle>();
		vehicle.cameraTarget = Child(car, "CameraTarget", new Vector3(0, 1, 0));
		vehicle.cameraTargetReverse = Child(car, "CameraTargetReverse", new Vector3(0, 1, 2));
		vehicle.cameraTransform2 = Child(car, "CameraInside", new Vector3(0, 1, 0)).transform;
		PlayerVehicle player = car.AddComponent<PlayerVehicle>();
		player.GearRatio = new float[] { 4.31f, 2.71f, 1.88f, 1.41f, 1f };
		player.centerOfMass = Child(car, "CenterOfMass", new Vector3(0, -0.5f, 0)).transform;
		player.trailHolderRight = Child(car, "TrailHolder", new Vector3(1, -0.5f, -2));
		player.wheelTransforms = new Transform[4];
		Vector3[] corners = { new Vector3(-1, -0.5f, 1.5f), new Vector3(1, -0.5f, 1.5f), new Vector3(-1, -0.5f, -1.5f), new Vector3(1, -0.5f, -1.5f) };
		for (int i = 0; i < 4; i++)
		{
			wheels[i] = Child(car, "Wheel" + i, corners[i]).AddComponent<WheelCollider>();
			player.wheelTransforms[i] = Child(Child(car, "WheelPivot" + i, corners[i]), "WheelVisual" + i, Vector3.zero).transform;
		}
		player.FrontLeftWheel = wheels[0];
		player.FrontRightWheel = wheels[1];
		player.BackLeftWheel = wheels[2];
		player.BackRightWheel = wheels[3];
		Collider ground = new GameObject("Ground").AddComponent<Collider>();
		ground.size = new Vector3(200, 1, 200);

		// Two goals, the second switched on by the first and asking for some score.
		GoalArea second = Goal("Goal B", new Vector3(0, 1, 80));
		second.scoreRequired = 10;
		second.gameObject.SetActive(false);
		GoalArea first = Goal("Goal A", new Vector3(0, 1, 40));
		first.nextGoal = second;

		// The HUD.
		GameObject scoreObject = new GameObject("ScoreShow");
		scoreObject.tag = "SCORESHOW";
		UILabel scoreLabel = scoreObject.AddComponent<UILabel>();
		scoreObject.AddComponent<ScoreShow>().label = scoreLabel;
		new GameObject("SteerLeftButton").AddComponent<SteerLeft>();

		Run(0.1f);
		System.Console.WriteLine("goals registered: " + game.goalAreas.Count + " (" + game.goalAreas[0].name + ", " + game.goalAreas[1].name + ")");

		// Accelerate in drive with the wheels turning.
		game.accelerating = true;
		body.velocity = new Vector3(0, 0, 10);
		SetWheels(300, true);
		Run(0.5f);
		System.Console.WriteLine("drive: front motor torque " + wheels[0].motorTorque + ", back " + wheels[2].motorTorque + ", gear " + player.CurrentGear + ", trail on: " + EffectManager.IsEffectPlaying(game.prefabs.fxTrail, player.trailHolderRight));

		// Hold "a" for a moment.
		Input.SetKey("a", true);
		Run(0.3f);
		System.Console.WriteLine("steer left: steer " + game.steer + ", front left wheel angle " + wheels[0].steerAngle);
		Input.SetKey("a", false);
		Run(0.5f);
		System.Console.WriteLine("let go: steer " + game.steer);

		// Leave the ground for a second, then land.
		SetWheels(300, false);
		Run(1f);
		SetWheels(300, true);
		Run(0.1f);
		System.Console.WriteLine("landed: \"" + scoreLabel.text + "\", score " + game.score);

		// Through both goals.
		first.gameObject.SendMessage("OnTriggerEnter", carBox);
		System.Console.WriteLine("goal A passed: current goal " + game.currentGoals);
		Run(0.1f);
		second.gameObject.SendMessage("OnTriggerEnter", carBox);
		System.Console.WriteLine("goal B passed: current goal " + game.currentGoals + ", car " + body.constraints + ", level " + game.currentLevelIndex + ", victory: " + (game.stateManager.GetCurrentState() == game.gameStates.victory));
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	static GoalArea Goal(string name, Vector3 position)
	{
		GameObject goal = new GameObject(name);
		goal.transform.position = position;
		goal.AddComponent<Collider>().size = new Vector3(10, 4, 2);
		GoalArea area = goal.AddComponent<GoalArea>();
		area.marker = Child(goal, "Marker", Vector3.up * 3);
		area.marker.SetActive(false);
		return area;
	}

	static void SetWheels(float rpm, bool grounded)
	{
		foreach (WheelCollider wheel in wheels)
		{
			wheel.rpm = rpm;
			wheel.isGrounded = grounded;
		}
	}

	static void Run(float seconds)
	{
		for (float t = 0; t < seconds - Step / 2; t += Step)
		{
			Engine.Frame(Step);
		}
	}
}
