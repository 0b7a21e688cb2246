using System.IO;
using UnityEngine;

// The host's side of a test: a fresh scene, and what the stand-ins write while the scripts run.
public static class Host
{
	// Managers and the player car standing at (0, 1, 0), started.
	public static PlayerVehicle Car()
	{
		Engine.Clear();
		Level.Managers();
		PlayerVehicle car = Level.Car(new Vector3(0, 1, 0));
		Level.Run(Level.Step);
		return car;
	}

	// A plain body tagged "VEHICLE", as the track pieces see the car.
	public static Collider Body()
	{
		GameObject body = new GameObject("Body");
		body.tag = "VEHICLE";
		body.AddComponent<Rigidbody>();
		return body.AddComponent<Collider>();
	}

	public static string Output(System.Action action)
	{
		TextWriter output = System.Console.Out;
		TextWriter error = System.Console.Error;
		StringWriter written = new StringWriter();
		System.Console.SetOut(written);
		System.Console.SetError(written);
		try
		{
			action();
		}
		finally
		{
			System.Console.SetOut(output);
			System.Console.SetError(error);
		}
		return written.ToString();
	}
}
