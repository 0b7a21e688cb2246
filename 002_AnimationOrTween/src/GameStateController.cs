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
