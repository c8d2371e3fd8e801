/*
 * Parking target that snaps to the ground on Awake. Each frame it checks whether both cubes have
 * held the car for over a second with a matching heading, and flashes once when they have.
 */
using UnityEngine;

public class StopStage : MonoBehaviour {
	
	public StopCube cube1;
	public StopCube cube2;

	public bool isShowCube = false;
	public bool winOver = false;

	private static StopStage parkingArea = null;

	public static StopStage GetParkingArea(){
		return parkingArea;	
	}
	// Use this for initialization
	void Awake () {
		transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
		RaycastHit hit;
		
		// Probes two units down from height 0.5 and rests 0.15 above any hit.
		if(Physics.Linecast (transform.position, transform.position + Vector3.down*2, out hit)){
			
			transform.position = hit.point + Vector3.up*0.15f;	
		}
	}
 	void Start () {
		if(!isShowCube){
			cube2.renderer.enabled = false;
			cube1.renderer.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!winOver && !GameData.isGameOver && cube1.time > 1 && cube2.time > 1){
			float distance = Mathf.Abs(transform.eulerAngles.y - cube2.hitObject.transform.eulerAngles.y);
			// Yaw wraps at 360, so headings of 350 and 5 differ by 345, which counts as aligned.
			if(distance < 20 || distance > 340){
				winOver = true;
				FlashControl.GetInstance().StartFlash();
			}
		}
	}
}
