using UnityEngine;

/// <summary>
/// The on-screen steering wheel. Dragging around it turns it, up to one turn either way; GameMain
/// reads angle in degrees, counterclockwise positive.
/// </summary>
public class PanCtrl : MonoBehaviour {
	public Camera UICamera;
	public float angle;
	public float maxAngle = 360;
	
	private bool isTouch;
	private float lastAngle;
	
	void Update() {
		if(Input.GetMouseButtonDown(0)) {
			isTouch = true;
			lastAngle = TouchAngle();
		}
		if(isTouch) {
			// The wheel turns by the touch's turn since the last frame, the short way round.
			float touchAngle = TouchAngle();
			angle = Mathf.Clamp(angle + Mathf.DeltaAngle(lastAngle, touchAngle), -maxAngle, maxAngle);
			lastAngle = touchAngle;
			transform.rotation = Quaternion.Euler(0, 0, angle);
		}
		if(Input.GetMouseButtonUp(0)) {
			isTouch = false;
		}
	}
	
	private float TouchAngle() {
		Vector3 touch = UICamera.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		return Mathf.Atan2(touch.y, touch.x) * Mathf.Rad2Deg;
	}
}
