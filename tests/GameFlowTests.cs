/*
 * Tests the game's state flow. It covers the action phase and its music, passing goals in order to
 * reach victory, goal needs on score and crashed cars, the goal arrow and crash counter, and
 * victory by crashing a target car. The Goals helper builds two goals, where the second starts
 * inactive and is the first one's nextGoal. Tests pass a goal by sending it OnTriggerEnter with
 * the car's collider.
 */
using UnityEngine;
using Xunit;

// The engine stand-in's scene is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameFlowTests
{
	/// <summary>
	/// The second goal is made inactive and linked as nextGoal before a 0.04 s run, so the scene
	/// starts with only the first goal active.
	/// </summary>
	static GoalArea[] Goals()
	{
		GoalArea second = Level.Goal("B", new Vector3(0, 1, 80));
		second.gameObject.SetActive(false);
		GoalArea first = Level.Goal("A", new Vector3(0, 1, 40));
		first.nextGoal = second;
		Level.Run(0.04f);
		return new GoalArea[] { first, second };
	}

	[Fact]
	public void GameFlow_ActionPhaseFirstAndMusicStopsOutsideIt()
	{
		PlayerVehicle car = Host.Car();
		GameManager game = GameManager.Instance;
		Assert.Same(game.gameStates.actionPhase, game.stateManager.GetCurrentState());
		Assert.True(SoundManager.Instance.GetMusicState());
		game.stateManager.PushState(game.gameStates.pause);
		Level.Run(0.04f);
		Assert.False(SoundManager.Instance.GetMusicState());
	}

	[Fact]
	public void Goals_PassedInOrderToVictory()
	{
		PlayerVehicle car = Host.Car();
		GameManager game = GameManager.Instance;
		GoalArea[] goals = Goals();
		// After that run the manager lists the goals; the first is named GOAL 0 and the second
		// appears as its transform.
		Assert.Equal("GOAL 0", game.goalAreas[0].name);
		Assert.Same(goals[1].transform, game.goalAreas[1]);
		Assert.True(goals[0].marker.activeSelf);
		goals[0].gameObject.SendMessage("OnTriggerEnter", car.collider);
		// Passing the first goal moves currentGoals from -1 to 0 and hides its marker and
		// collider. Passing the second, last goal freezes the car, moves currentLevelIndex to 1
		// and enters victory.
		Assert.Equal(0, game.currentGoals);
		Assert.False(goals[0].marker.activeSelf);
		Assert.False(goals[0].collider.enabled);
		goals[1].gameObject.SendMessage("OnTriggerEnter", car.collider);
		Assert.Equal(RigidbodyConstraints.FreezeAll, car.rigidbody.constraints);
		Assert.Equal(1, game.currentLevelIndex);
		Assert.Same(game.gameStates.victory, game.stateManager.GetCurrentState());
	}

	[Fact]
	public void Goals_NotPassedOutOfOrderOrBeforeScoreAndCrashes()
	{
		PlayerVehicle car = Host.Car();
		GameManager game = GameManager.Instance;
		GoalArea[] goals = Goals();
		goals[1].scoreRequired = 50;
		goals[1].carCrashesRequired = 1;
		// Entering the second goal first leaves currentGoals at -1. After the first goal is
		// passed, the second goal's marker stays hidden and entering it does nothing until it has
		// both score 50 and one crashed car.
		goals[1].gameObject.SendMessage("OnTriggerEnter", car.collider);
		Assert.Equal(-1, game.currentGoals);
		goals[0].gameObject.SendMessage("OnTriggerEnter", car.collider);
		game.score = 50;
		Level.Run(0.04f);
		Assert.False(goals[1].marker.activeSelf);
		goals[1].gameObject.SendMessage("OnTriggerEnter", car.collider);
		Assert.Equal(0, game.currentGoals);
		game.carsCrashed = 1;
		Level.Run(0.04f);
		Assert.True(goals[1].marker.activeSelf);
		goals[1].gameObject.SendMessage("OnTriggerEnter", car.collider);
		Assert.Same(game.gameStates.victory, game.stateManager.GetCurrentState());
	}

	[Fact]
	public void GoalGuidance_ArrowAndCrashCountOnceNeedsAreMet()
	{
		Engine.Clear();
		GameManager game = Level.Managers();
		// The goal lies along +x and needs score 10 and two crashes. With score 0 and one crash,
		// the arrow stays hidden and the counter reads 1/2 in noColor, with its sprite arrow fully
		// opaque.
		GoalArea goal = Level.Goal("A", new Vector3(101, 0, 0));
		goal.scoreRequired = 10;
		goal.carCrashesRequired = 2;
		CameraArrow guide = new GameObject("Guide").AddComponent<CameraArrow>();
		guide.arrow = Level.Child(guide.gameObject, "Arrow", Vector3.zero).transform;
		guide.colorElement = guide.arrow.gameObject.AddComponent<Renderer>();
		guide.arrowGradient = new Gradient();
		guide.arrowGradient.colorKeys = new GradientColorKey[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.green, 1) };
		CarsShow show = new GameObject("CarsShow").AddComponent<CarsShow>();
		show.gameObject.AddComponent<UISprite>();
		show.label = show.gameObject.AddComponent<UILabel>();
		show.arrow = Level.Child(show.gameObject, "Arrow", Vector3.zero).AddComponent<UISprite>();
		show.noColor = Color.red;
		show.yesColor = Color.green;
		game.carsCrashed = 1;
		Level.Run(0.1f);
		Assert.False(guide.arrow.gameObject.activeSelf);
		Assert.Equal("1/2", show.label.text);
		Assert.Equal(Color.red, show.label.color);
		Assert.Equal(1f, show.arrow.alpha);

		// With both needs met, the arrow shows and points along +x, tinted (0.5, 0.5, 0), halfway
		// along the red-to-green gradient. The counter turns green and its sprite arrow is hidden.
		game.score = 10;
		game.carsCrashed = 2;
		Level.Run(0.5f);
		Assert.True(guide.arrow.gameObject.activeSelf);
		Assert.True(Vector3.Dot(guide.arrow.forward, Vector3.right) > 0.99f);
		Assert.Equal(new Color(0.5f, 0.5f, 0), guide.colorElement.material.GetColor("_TintColor"));
		Assert.Equal("2/2", show.label.text);
		Assert.Equal(Color.green, show.label.color);
		Assert.Equal(0f, show.arrow.alpha);
		// After one more step, the counter shows three crashes as 3/2.
		game.currentGoals = 0;
		game.carsCrashed = 3;
		Level.Run(Level.Step);
		Assert.Equal("3/2", show.label.text);
	}

	[Fact]
	public void CrashToWin_VictoryTwoAndAHalfSecondsAfterItsCarCrashed()
	{
		PlayerVehicle car = Host.Car();
		GameManager game = GameManager.Instance;
		GameObject target = new GameObject("Target");
		CarCrasher crasher = target.AddComponent<CarCrasher>();
		target.AddComponent<CrashGoal>();
		game.accelerating = true;
		Level.Run(0.1f);
		// The target's crashed flag is set directly. Victory must come between 2.4 and 2.6 s
		// later, with accelerating cleared, the car frozen and the level index at 1.
		crasher.crashed = true;
		Level.Run(2.4f);
		Assert.Same(game.gameStates.actionPhase, game.stateManager.GetCurrentState());
		Level.Run(0.2f);
		Assert.Same(game.gameStates.victory, game.stateManager.GetCurrentState());
		Assert.False(game.accelerating);
		Assert.Equal(RigidbodyConstraints.FreezeAll, car.rigidbody.constraints);
		Assert.Equal(1, game.currentLevelIndex);
	}
}
