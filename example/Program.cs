// The host's part: builds one level, steps frames, feeds in what a player and the physics engine would,
// and prints what the game's own classes did.
using UnityEngine;

public static class Program
{
	static void Main()
	{
		GameManager game = Level.Managers();
		// The car comes before the goals: its Start clears the goal list.
		PlayerVehicle car = Level.Car(new Vector3(0, 1, 0));
		GoalArea second = Level.Goal("Goal B", new Vector3(0, 1, 80));
		second.scoreRequired = 10;
		second.gameObject.SetActive(false);
		GoalArea first = Level.Goal("Goal A", new Vector3(0, 1, 40));
		first.nextGoal = second;
		GameObject scoreObject = new GameObject("ScoreShow");
		scoreObject.tag = "SCORESHOW";
		UILabel scoreLabel = scoreObject.AddComponent<UILabel>();
		scoreObject.AddComponent<ScoreShow>().label = scoreLabel;
		new GameObject("SteerLeftButton").AddComponent<SteerLeft>();

		Level.Run(0.1f);
		System.Console.WriteLine("goals registered: " + game.goalAreas.Count + " (" + game.goalAreas[0].name + ", " + game.goalAreas[1].name + ")");

		// Accelerate in drive with the wheels turning.
		game.accelerating = true;
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Level.SetWheels(car, 300, true);
		Level.Run(0.5f);
		System.Console.WriteLine("drive: front motor torque " + car.FrontLeftWheel.motorTorque + ", back " + car.BackLeftWheel.motorTorque + ", gear " + car.CurrentGear + ", trail on: " + EffectManager.IsEffectPlaying(game.prefabs.fxTrail, car.trailHolderRight));

		// Hold "a" for a moment.
		Input.SetKey("a", true);
		Level.Run(0.3f);
		System.Console.WriteLine("steer left: steer " + game.steer + ", front left wheel angle " + car.FrontLeftWheel.steerAngle);
		Input.SetKey("a", false);
		Level.Run(0.5f);
		System.Console.WriteLine("let go: steer " + game.steer);

		// Leave the ground for a second, then land.
		Level.SetWheels(car, 300, false);
		Level.Run(1f);
		Level.SetWheels(car, 300, true);
		Level.Run(0.1f);
		System.Console.WriteLine("landed: \"" + scoreLabel.text + "\", score " + game.score);

		// Through both goals.
		first.gameObject.SendMessage("OnTriggerEnter", car.collider);
		System.Console.WriteLine("goal A passed: current goal " + game.currentGoals);
		Level.Run(0.1f);
		second.gameObject.SendMessage("OnTriggerEnter", car.collider);
		System.Console.WriteLine("goal B passed: current goal " + game.currentGoals + ", car " + car.rigidbody.constraints + ", level " + game.currentLevelIndex + ", victory: " + (game.stateManager.GetCurrentState() == game.gameStates.victory));
	}
}
