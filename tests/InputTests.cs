/*
 * Tests the InputManager and InputProperty. Named keys and eased axes are read through a manager
 * after whole frames, joypad axes are read as buttons straight from an InputProperty, and the
 * InputTest component prints an axis. Keys, axes and buttons are set on Input between frames, and
 * every test clears the engine first.
 */
using UnityEngine;
using Xunit;

public class InputTests
{
	/// <summary>
	/// Clears the scene and runs one frame before returning, so each test reads the manager only
	/// after a frame has passed with this single control.
	/// </summary>
	static InputManager Manager(InputProperty control)
	{
		Engine.Clear();
		InputManager manager = new GameObject("Input").AddComponent<InputManager>();
		manager.defaultControls = new InputProperty[] { control };
		Engine.Frame(Level.Step);
		return manager;
	}

	/// <summary>
	/// Keys d and a push the axis up and down. With axisSpeed 2 each frame moves it by 2 ×
	/// Level.Step, which the easing test pins at 0.04 because ten frames reach 0.4.
	/// </summary>
	static InputProperty Axis(string name)
	{
		InputProperty axis = new InputProperty();
		axis.name = name;
		axis.isAxis = true;
		axis.positive = "d";
		axis.negative = "a";
		axis.axisSpeed = 2;
		return axis;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Frame(Level.Step);
		}
	}

	[Fact]
	public void NamedControls_HeldDownOnceAndUnknownNamesLogged()
	{
		InputProperty jump = new InputProperty();
		jump.name = "Jump";
		jump.positive = "space";
		InputManager manager = Manager(jump);
		Input.SetKey("space", true);
		// A key held across two frames reads as held both times but as pressed down only on the
		// first.
		Frames(1);
		Assert.True(manager.GetKey("Jump"));
		Assert.True(manager.GetKeyDown("Jump"));
		Frames(1);
		Assert.True(manager.GetKey("Jump"));
		Assert.False(manager.GetKeyDown("Jump"));

		// Names missing from the controls read as false and 0 and write a line to the console,
		// which is captured here.
		string log = Host.Output(() =>
		{
			Assert.False(manager.GetKeyDown("Fly"));
			Assert.Equal(0, manager.GetAxis("Roll"));
		});
		Assert.Contains("Key does not exist: Fly", log);
		Assert.Contains("Axis does not exist: Roll", log);
	}

	[Fact]
	public void AxisEasing_KeysRaiseLowerAndEaseBack()
	{
		InputManager manager = Manager(Axis("Steer"));
		Input.SetKey("d", true);
		// Ten frames at 0.04 reach 0.4. Thirty more would pass 1, so the value stays clamped at 1.
		Frames(10);
		Assert.Equal(0.4f, manager.GetAxis("Steer"), 3);
		Frames(30);
		Assert.Equal(1f, manager.GetAxis("Steer"));
		// With both keys held the value falls 0.04 per frame, so 1 − 5 × 0.04 = 0.8. With only a
		// held, fifty frames would reach −1.2, which is clamped to −1.
		Input.SetKey("a", true);
		Frames(5);
		Assert.Equal(0.8f, manager.GetAxis("Steer"), 3);
		Input.SetKey("d", false);
		Frames(50);
		Assert.Equal(-1f, manager.GetAxis("Steer"));
		// Once released, the axis eases back to 0 and stops there instead of overshooting, even
		// though sixty frames could move it by 2.4.
		Input.SetKey("a", false);
		Frames(60);
		Assert.Equal(0f, manager.GetAxis("Steer"));
	}

	[Fact]
	public void AxisEasing_JoypadOverridesKeysOnlyPastDeadZone()
	{
		InputProperty steer = Axis("Steer");
		steer.joyAxis = "Horizontal";
		InputManager manager = Manager(steer);
		Input.SetKey("d", true);
		// A stick value of 0.01 is inside the dead zone, so the d key still eases the axis to 5 ×
		// 0.04 = 0.2. Past the dead zone, −0.7 replaces the value in a single frame.
		Input.SetAxis("Horizontal", 0.01f);
		Frames(5);
		Assert.Equal(0.2f, manager.GetAxis("Steer"), 3);
		Input.SetAxis("Horizontal", -0.7f);
		Frames(1);
		Assert.Equal(-0.7f, manager.GetAxis("Steer"));
		Input.SetAxis("Horizontal", 0);
		Input.SetKey("d", false);
		// A button named as joyNegative eases like the a key, so one frame from −0.7 gives −0.74.
		steer.joyNegative = "Fire1";
		Input.SetButton("Fire1", true);
		Frames(1);
		Assert.Equal(-0.74f, manager.GetAxis("Steer"), 3);
	}

	[Fact]
	public void JoypadAxisAsButton_HeldPastTwiceDeadZoneAndDownOnce()
	{
		Engine.Clear();
		InputProperty throttle = new InputProperty();
		throttle.joyAxis = "Vertical";
		// A dead zone of 0.1 needs more than 0.2 to count as held, so 0.15 does not and 0.25 does.
		// Pressed-down is reported once, and again only after the axis has dropped back.
		throttle.joyAxisDead = 0.1f;
		Input.SetAxis("Vertical", 0.15f);
		Assert.False(throttle.GetKey());
		Assert.False(throttle.GetKeyDown());
		Input.SetAxis("Vertical", 0.25f);
		Assert.True(throttle.GetKey());
		Assert.True(throttle.GetKeyDown());
		Assert.False(throttle.GetKeyDown());
		Input.SetAxis("Vertical", 0f);
		Assert.False(throttle.GetKeyDown());
		Input.SetAxis("Vertical", 0.25f);
		Assert.True(throttle.GetKeyDown());
	}

	[Fact]
	public void JoypadAxisAsButton_ThresholdCappedAtHalfAndFollowsDirection()
	{
		Engine.Clear();
		InputProperty brake = new InputProperty();
		brake.joyAxis = "Vertical";
		// Twice 0.4 would be 0.8, yet 0.6 holds, so the threshold stops at 0.5. Setting
		// positiveAxis to −1 makes only negative values count.
		brake.joyAxisDead = 0.4f;
		Input.SetAxis("Vertical", 0.6f);
		Assert.True(brake.GetKey());
		brake.positiveAxis = -1;
		Assert.False(brake.GetKey());
		Input.SetAxis("Vertical", -0.6f);
		Assert.True(brake.GetKey());
		Assert.True(brake.GetKeyDown());
	}

	[Fact]
	public void AxisOnScreen_LabelShowsAxisA()
	{
		InputManager manager = Manager(Axis("A"));
		manager.gameObject.AddComponent<InputTest>();
		Input.SetKey("d", true);
		// Five frames of InputTest output are captured. Its last line shows axis A's value, which
		// must be non-zero.
		string shown = Host.Output(() => Frames(5));
		string[] lines = shown.Trim().Split('\n');
		Assert.Equal(manager.GetAxis("A").ToString(), lines[lines.Length - 1].Trim());
		Assert.NotEqual(0f, manager.GetAxis("A"));
	}
}
