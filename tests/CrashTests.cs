/*
 * Tests how the player's car and traffic cars react to collisions. Traffic cars hit by the player
 * leave their path and parent, are thrown, and play a crash sound picked by speed. A flattened car
 * shrinks and counts one crash. Tagged obstacles either defeat the player or play a crash sound.
 * Each test builds its scene with the Host and Level helpers and sends OnCollisionEnter or
 * OnCollisionStay messages, each with a Collision built from the other object's collider and
 * position.
 */
using UnityEngine;
using Xunit;

public class CrashTests
{
	// A car of the traffic, under a parent, following its path at 5 m/s and facing the given way.
	static CarCrasher Traffic(float facing)
	{
		GameObject other = Level.Child(new GameObject("Traffic"), "Other", new Vector3(0, 1, 5));
		other.transform.rotation = Quaternion.AngleAxis(facing, Vector3.up);
		other.AddComponent<Rigidbody>().isKinematic = true;
		other.AddComponent<Collider>();
		other.AddComponent<PathFollowerBridge>().speed = 5;
		return other.AddComponent<CarCrasher>();
	}

	/// <summary>
	/// Sends the car OnCollisionEnter with one contact at the other object's position and returns
	/// the output captured meanwhile, where the tests look for sound cues.
	/// </summary>
	static string Hit(PlayerVehicle car, Component other)
	{
		return Host.Output(() => car.gameObject.SendMessage("OnCollisionEnter", new Collision(other.collider, other.transform.position)));
	}

	[Fact]
	public void CrashingCars_HitCarStopsSoundsIsThrownAndLeavesItsParent()
	{
		PlayerVehicle car = Host.Car();
		CarCrasher other = Traffic(0);
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		// Running 0.04 s after setting the 10 m/s velocity lets the scene update before the hit is
		// sent.
		Level.Run(0.04f);
		string log = Hit(car, other);
		Assert.True(other.crashed);
		Assert.False(other.GetComponent<PathFollowerBridge>().AutoMove());
		Assert.Contains("sound: Crash_medium", log);
		Assert.False(other.rigidbody.isKinematic);
		Assert.Equal(15f, other.rigidbody.velocity.z, 3);
		Assert.Equal(5f, other.rigidbody.velocity.y, 3);
		Assert.Null(other.transform.parent);
	}

	[Fact]
	public void CrashingCars_HeadOnHitGivesThePlayerTheOtherCarsSpeed()
	{
		PlayerVehicle car = Host.Car();
		// At 180 degrees the traffic car faces the player, so this is a head-on hit.
		CarCrasher other = Traffic(180);
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Level.Run(0.04f);
		Hit(car, other);
		Assert.Equal(15f, car.rigidbody.velocity.z, 3);
	}

	[Fact]
	public void CrashingCars_SoundBySpeedAndOnlyOnce()
	{
		Engine.Clear();
		Level.Managers();
		Rigidbody player = Host.Body().rigidbody;
		string[] heard = new string[3];
		float[] speeds = { 25, 15, 5 };
		// Each speed gets a fresh traffic car and calls Crash on it twice. Across both calls, the
		// expected logs are Crash_medium then Crash_big at 25, only Crash_medium at 15, and only
		// Crash_small at 5.
		for (int i = 0; i < 3; i++)
		{
			CarCrasher crasher = Traffic(0);
			heard[i] = Host.Output(() =>
			{
				crasher.Crash(player, new Vector3(0, 0, speeds[i]));
				crasher.Crash(player, new Vector3(0, 0, speeds[i]));
			});
		}
		Assert.Equal("sound: Crash_medium\nsound: Crash_big\n", heard[0]);
		Assert.Equal("sound: Crash_medium\n", heard[1]);
		Assert.Equal("sound: Crash_small\n", heard[2]);
	}

	[Fact]
	public void Flattening_PressedFromAboveShrinksToFlatScaleAndCountsOnce()
	{
		Engine.Clear();
		Collider press = Host.Body();
		press.rigidbody.mass = 1000;
		CarFlatter flatter = new GameObject("Flat car").AddComponent<CarFlatter>();
		flatter.flatScale = new Vector3(1, 0, 1);
		// A body of mass 1000 presses half a unit above the car on each of 100 frames. The car
		// must end at flatScale, and carsCrashed must rise by one in total, not once per frame.
		for (int i = 0; i < 100; i++)
		{
			flatter.gameObject.SendMessage("OnCollisionStay", new Collision(press, new Vector3(0, 0.5f, 0)));
			Engine.Frame(Level.Step);
		}
		Assert.Equal(new Vector3(1, 0, 1), flatter.transform.localScale);
		Assert.Equal(1, GameManager.Instance.carsCrashed);
	}

	[Fact]
	public void DeadlyHits_InstantDeathDefeatsAndFastObstacleHitSounds()
	{
		PlayerVehicle car = Host.Car();
		GameManager game = GameManager.Instance;
		// Camera index 1 is set first so the test can see it return to 0 after the defeat.
		game.SetCurrentCameraIndex(1);
		GameObject spikes = new GameObject("Spikes");
		spikes.tag = "InstantDeath";
		spikes.AddComponent<Collider>();
		Hit(car, spikes.transform);
		Assert.NotNull(GameObject.Find("fxCrash(Clone)"));
		// Defeat must come between 0.9 and 1.1 seconds after the hit, not at once.
		Level.Run(0.9f);
		Assert.Same(game.gameStates.actionPhase, game.stateManager.GetCurrentState());
		Level.Run(0.2f);
		Assert.Same(game.gameStates.defeat, game.stateManager.GetCurrentState());
		Assert.Equal(0, game.GetCurrentCameraIndex());

		GameObject wall = new GameObject("Wall");
		wall.tag = "OBSTACLE";
		wall.AddComponent<Collider>();
		// An obstacle hit with the car at rest plays no crash sound. After the car moves at 10 m/s
		// for 0.04 s, the same hit does.
		Assert.DoesNotContain("sound: crash", Hit(car, wall.transform));
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Level.Run(0.04f);
		Assert.Contains("sound: crash", Hit(car, wall.transform));
	}
}
