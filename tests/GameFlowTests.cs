using UnityEngine;
using Xunit;

// The engine stand-in's scene is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameFlowTests
{
	[Fact]
	public void GameFlow_LevelStartsInActionPhaseAndVictoryIsSeen()
	{
		Engine.Clear();
		GameManager game = GameManager.Instance;
		Assert.Same(game.gameStates.actionPhase, game.stateManager.GetCurrentState());
		Assert.Same(game, Singleton<GameManager>.Instance);

		game.stateManager.PushState(game.gameStates.victory);
		Assert.Same(game.gameStates.victory, game.stateManager.GetCurrentState());
		Assert.NotSame(game.gameStates.defeat, game.stateManager.GetCurrentState());
	}
}
