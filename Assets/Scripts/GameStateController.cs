using UnityEngine;

/// <summary>
/// A container to hold all possible states of the game, and
/// expose them in an easy to access interface.
/// </summary>
public struct GameStates
{
    public IGameState initial;
    public IGameState actionPhase;
	public IGameState pause;
    public IGameState victory;
    public IGameState defeat;
    public IGameState loading;
}

/// <summary>
/// The general states that a game can have.
/// </summary>
public interface IGameState
{
    void    Initialize (int index);
    void    OnEnter ();
    void    OnExit ();
    void    Update ();
}

/// <summary>
/// Holds the state the game is in; a pushed state takes over from the current one.
/// </summary>
public class GameStateController
{
    private IGameState currentState;

    public void PushState(IGameState state)
    {
        if (currentState != null)
        {
            currentState.OnExit();
        }
        currentState = state;
        currentState.OnEnter();
    }

    public IGameState GetCurrentState()
    {
        return currentState;
    }
}

/// <summary>
/// One of the general states; the scripts tell them apart by which field of GameStates holds them.
/// </summary>
public class GameState : IGameState
{
    private int index;

    public void Initialize(int index)
    {
        this.index = index;
    }

    public void OnEnter()
    {
    }

    public void OnExit()
    {
    }

    public void Update()
    {
    }
}
