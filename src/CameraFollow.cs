/*
 * Places the camera near the car's god point, looking at the car's target point, and keeps
 * repositioning it in LateUpdate once SetIn has been called while isGod is set. Each placement
 * takes the god point's height and clamps x and z to within changeValue of it. It then pulls the
 * camera in to where the line from the target hits something else, so geometry does not block the
 * view. Start also destroys the loading widget.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public GameObject target;//摄像机跟踪的目标

	public GameObject godPoint;
	public float changeValue = 1; 

	public bool isGod;

	private bool hasPoint;
	// Use this for initialization
	void Start () {
		// Needs Car.GetInstance() to be set already; only the first god point is used.
		target = Car.GetInstance().targetPoint;
		godPoint = Car.GetInstance().godPoint[0];
		Vector3 newPos = Vector3.zero;
		newPos.y = godPoint.transform.position.y;
		newPos.x = this.transform.position.x;
		newPos.z = this.transform.position.z;
		// Example: camera x 10, god point x 4 and changeValue 1 give x 5; an offset within plus or
		// minus 1 leaves x as is.
		if(transform.position.x - godPoint.transform.position.x > changeValue)
		{
			newPos.x = godPoint.transform.position.x + changeValue;
		}
		if(transform.position.x - godPoint.transform.position.x < -changeValue)
		{
			newPos.x = godPoint.transform.position.x - changeValue;
		}
		if(transform.position.z - godPoint.transform.position.z > changeValue)
		{
			newPos.z = godPoint.transform.position.z + changeValue;
		}
		if(transform.position.z - godPoint.transform.position.z < -changeValue)
		{
			newPos.z = godPoint.transform.position.z - changeValue;
		}
		RaycastHit hitInfo  = new RaycastHit();
		if(Physics.Linecast(target.transform.position, newPos, out hitInfo))
		{
			// Only hits whose root object is not the target object move the camera.
			if(hitInfo.collider.gameObject.transform.root.gameObject != target.gameObject)
			{
				newPos = hitInfo.point;
			}
		}
		transform.position = newPos;
		transform.LookAt(target.transform);
		// dele gameobject
		if(LoadingWidgetControl.GetInstance() != null && LoadingWidgetControl.GetInstance().gameObject != null)
		{
			Destroy(LoadingWidgetControl.GetInstance().gameObject);
		}
	}

	public void SetIn()
	{
		hasPoint = true;
	}

	void LateUpdate()
	{
		//calculate ideal position
		if(hasPoint && isGod)
		{
			Vector3 newPos = Vector3.zero;
			newPos.y = godPoint.transform.position.y;
			newPos.x = this.transform.position.x;
			newPos.z = this.transform.position.z;
			if(transform.position.x - godPoint.transform.position.x > changeValue)
			{
				newPos.x = godPoint.transform.position.x + changeValue;
			}
			if(transform.position.x - godPoint.transform.position.x < -changeValue)
			{
				newPos.x = godPoint.transform.position.x - changeValue;
			}
			if(transform.position.z - godPoint.transform.position.z > changeValue)
			{
				newPos.z = godPoint.transform.position.z + changeValue;
			}
			if(transform.position.z - godPoint.transform.position.z < -changeValue)
			{
				newPos.z = godPoint.transform.position.z - changeValue;
			}
			RaycastHit hitInfo = new RaycastHit();
			if(Physics.Linecast(target.transform.position, newPos, out hitInfo))
			{
				// Unlike Start, this also passes through triggers and objects whose root is tagged
				// Plane.
				if(!hitInfo.collider.isTrigger && hitInfo.collider.gameObject.transform.root.gameObject != target.gameObject
					&& !hitInfo.collider.gameObject.transform.root.gameObject.tag.Equals("Plane"))
				{
					newPos = hitInfo.point;
				}
			}
			transform.position = newPos;
			transform.LookAt (target.transform);
		}
	}
}
