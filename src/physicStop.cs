/*
 * Makes the rigidbody kinematic during pause and restores its saved velocities on resume. hasSave
 * makes each transition run once.
 */
using UnityEngine;

public class physicStop : MonoBehaviour {

	Vector3 saveVelocity;
	Vector3 saveAngleVelocity;
	bool hasSave;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(GameData.isStop && !hasSave){
			hasSave = true;
			saveVelocity = rigidbody.velocity;
			saveAngleVelocity = rigidbody.angularVelocity;
			rigidbody.isKinematic = true;
		}

		if(!GameData.isStop && hasSave){
			rigidbody.isKinematic = false;
			hasSave = false;
			rigidbody.velocity = saveVelocity;
			rigidbody.angularVelocity = saveAngleVelocity;
		}
	}

	void FixUpdate(){
	}

}
