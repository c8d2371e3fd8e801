/*
 * Spawns the Tractor prefab and the current level's prefab from Resources.
 */
using UnityEngine;

public class Loader : MonoBehaviour {
	
	void Start() {
		Instantiate(Resources.Load("Prefab/Tractor"));
		Instantiate(Resources.Load("Prefab/Level" + GameData.currentLevel));
	}
	
	void Update() {
	}
}
