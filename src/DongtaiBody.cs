using UnityEngine;

public class DongtaiBody : MonoBehaviour {
    public AudioSource hitSound;
	// Use this for initialization
    private bool hasHit;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnCollisionEnter(Collision collision)
	{
		// Only the first hit by the object named Car costs 3 seconds.
		if(!hasHit && collision.gameObject.name =="Car")
		{

			GameData.gameTime -= 3;
			if(GameData.isOnSound)
			{
				hitSound.volume = GameData.soundValue;
				hitSound.Play();
			}
			hasHit = true;
		}
	}
}
