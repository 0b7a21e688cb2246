using UnityEngine;
using System.Collections.Generic;

public class GameManager : Singleton<GameManager>
{
	[System.Serializable]
	public class Prefabs
	{
		public GameObject fxCrash;
		public GameObject fxTrail;
	}

	public List<Transform> goalAreas = new List<Transform>();
	public int currentGoals = -1;
	public int score;
	public int carsCrashed;

	public bool accelerating;
	public bool breaking;
	public bool wheelie;
	public float steer;
	public int currentGear;
	public float wheelieRecharge;

	public int currentLevelIndex;
	public float soundVolume = 1f;
	public int vehicleColor;
	public Prefabs prefabs = new Prefabs();

	public GameStateController stateManager;
	public GameStates gameStates;

	private int currentCameraIndex;
	private bool preClose;

	void Awake()
	{
		stateManager = new GameStateController();
		gameStates.initial = NewState(0);
		gameStates.actionPhase = NewState(1);
		gameStates.pause = NewState(2);
		gameStates.victory = NewState(3);
		gameStates.defeat = NewState(4);
		gameStates.loading = NewState(5);

		// Nothing else starts play, so a level starts in the action phase.
		stateManager.PushState(gameStates.actionPhase);
	}

	IGameState NewState(int index)
	{
		IGameState state = new GameState();
		state.Initialize(index);
		return state;
	}

	public int GetCurrentCameraIndex()
	{
		return currentCameraIndex;
	}

	public void SetCurrentCameraIndex(int index)
	{
		currentCameraIndex = index;
	}

	public int GetVehicleCurrentColor()
	{
		return vehicleColor;
	}

	public void setPreClose(bool isOpen)
	{
		preClose = isOpen;
	}

	public void IncrementLevel()
	{
		currentLevelIndex++;
	}
}
