/*
 * In Awake, picks the scene's terrain. If an object tagged TERRAINSETTER exists, only the terrain
 * whose index equals its id is activated, and the setter is then destroyed.
 */
using UnityEngine;

public class TerrainMaster : MonoBehaviour {
	public GameObject[] terrains;

	void Awake () {
		GameObject setterObject = GameObject.FindWithTag("TERRAINSETTER");
		TerrainSetter terrainSetter = setterObject != null ? setterObject.GetComponent<TerrainSetter>() : null;
		if (terrainSetter != null) {
			for (int i = 0; i < terrains.Length; i++) {
				if (terrainSetter.id == i) {
					terrains[i].SetActive(true);
				} else {
					terrains[i].SetActive(false);
				}
			}
			Destroy(terrainSetter.gameObject);
		} else {
			// With no setter, terrains[0] is switched on and the other terrains keep their current
			// state.
			terrains[0].SetActive(true);
		}
	}
}
