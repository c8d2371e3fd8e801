/*
 * Ends the game when struck by an object named Car or tagged Plane, with a sound and a vibration.
 */
using UnityEngine;

public class JingtaiBody : MonoBehaviour {
	
	public AudioSource hitSound;
	
	void Start() {
	}
	
	void Update() {
	}

	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.name == "Car" || collision.gameObject.tag == "Plane") {
			GameData.isGameOver = true;
			if(GameData.isOnSound) {
				hitSound.volume = GameData.soundValue;
				hitSound.Play();
			}
			Handheld.Vibrate();
		}
	}
}
