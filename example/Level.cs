// The host's part: the parts of a level built in code, the way a scene would hold them. The example
// and the tests build their scenes with it.
using UnityEngine;

public static class Level
{
	public const float Step = 0.02f;

	// GameManager with its two effect prefabs, SoundManager with the clips the scripts call, and the
	// main camera with SmoothFollow.
	public static GameManager Managers()
	{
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
		return game;
	}

	// The player car, tagged "VEHICLE", with its wheels in the order front left, front right, back
	// left, back right.
	public static PlayerVehicle Car(Vector3 position)
	{
		GameObject car = new GameObject("Car");
		car.tag = "VEHICLE";
		car.transform.position = position;
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		Vehicle vehicle = car.AddComponent<Vehicle>();
		vehicle.cameraTarget = Child(car, "CameraTarget", new Vector3(0, 1, 0));
		vehicle.cameraTargetReverse = Child(car, "CameraTargetReverse", new Vector3(0, 1, 2));
		vehicle.cameraTransform2 = Child(car, "CameraInside", new Vector3(0, 1, 0)).transform;
		PlayerVehicle player = car.AddComponent<PlayerVehicle>();
		player.GearRatio = new float[] { 4.31f, 2.71f, 1.88f, 1.41f, 1f };
		player.centerOfMass = Child(car, "CenterOfMass", new Vector3(0, -0.5f, 0)).transform;
		player.trailHolderRight = Child(car, "TrailHolder", new Vector3(1, -0.5f, -2));
		Vector3[] corners = { new Vector3(-1, -0.5f, 1.5f), new Vector3(1, -0.5f, 1.5f), new Vector3(-1, -0.5f, -1.5f), new Vector3(1, -0.5f, -1.5f) };
		WheelCollider[] wheels = new WheelCollider[4];
		player.wheelTransforms = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			wheels[i] = Child(car, "Wheel" + i, corners[i]).AddComponent<WheelCollider>();
			player.wheelTransforms[i] = Child(Child(car, "WheelPivot" + i, corners[i]), "WheelVisual" + i, Vector3.zero).transform;
		}
		player.FrontLeftWheel = wheels[0];
		player.FrontRightWheel = wheels[1];
		player.BackLeftWheel = wheels[2];
		player.BackRightWheel = wheels[3];
		return player;
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	public static GoalArea Goal(string name, Vector3 position)
	{
		GameObject goal = new GameObject(name);
		goal.transform.position = position;
		goal.AddComponent<Collider>().size = new Vector3(10, 4, 2);
		GoalArea area = goal.AddComponent<GoalArea>();
		area.marker = Child(goal, "Marker", Vector3.up * 3);
		area.marker.SetActive(false);
		return area;
	}

	// What the physics engine would read off the wheels.
	public static void SetWheels(PlayerVehicle car, float rpm, bool grounded)
	{
		foreach (WheelCollider wheel in new WheelCollider[] { car.FrontLeftWheel, car.FrontRightWheel, car.BackLeftWheel, car.BackRightWheel })
		{
			wheel.rpm = rpm;
			wheel.isGrounded = grounded;
		}
	}

	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds - Step / 2; t += Step)
		{
			Engine.Frame(Step);
		}
	}
}
