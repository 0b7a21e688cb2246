using UnityEngine;

/// <summary>
/// Carries the terrain index id that TerrainMaster reads in Awake to pick a terrain.
/// </summary>
public class TerrainSetter : MonoBehaviour {
	public int id;
	public GameObject terrainObject;
	public bool locked;
}
