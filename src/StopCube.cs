/*
 * Times how long a car stays in this trigger while the game is unpaused; when the car leaves, the
 * timer resets and the stage's win flag clears.
 */
using UnityEngine;

public class StopCube : MonoBehaviour {

	public float time;
	public GameObject hitObject;
	public StopStage stage;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!GameData.isStop && hitObject != null){
			time += Time.deltaTime;
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.name == "CarCollider"){
			// Keeps the car's root object so the stage can compare its heading.
			hitObject = other.gameObject.transform.root.gameObject;

		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject.name == "CarCollider"){
			hitObject = null;	
			time = 0;
			GameMain.GetInstance().SetDashToggleEnable(false);
			stage.winOver = false;
		}
	}
}
