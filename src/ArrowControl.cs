/*
 * Animates the arrow material by scrolling its texture offset each frame, and on wake drops the
 * object onto the ground beneath it.
 */
using UnityEngine;

public class ArrowControl : MonoBehaviour {
	public Material arrow;//材质
	public float offsetSpeed;
	
	public Vector2 materialOffset;
	
	private static ArrowControl instance = null;

	public static ArrowControl GetInstance()
	{
		return instance;
	}
	private bool moveMaterial;
	
	void Awake()
	{
		if(instance == null)
		{
			instance =this;
			moveMaterial = true;
			materialOffset = Vector2.zero;
			this.arrow.mainTextureOffset = materialOffset;
		}
		Vector3 temppos = transform.position;
		temppos.y = 0.5f;
		transform.position = temppos;
		RaycastHit hitInfo = new RaycastHit();
		// The line runs from y 0.5 down to y -0.5; on a hit the arrow rests 0.15 above that point.
		if(Physics.Linecast(transform.position, transform.position+Vector3.down, out hitInfo))
		{
			transform.position = hitInfo.point + (Vector3.up * 0.15f);
		}
	}
	
	void Update() {
		if(moveMaterial)
		{
			materialOffset.y += offsetSpeed;//速度控制
			// Wrapping to 0 keeps the offset below 1: with speed 0.3 it goes 0.3, 0.6, 0.9, then
			// back to 0.
			if(materialOffset.y >= 1)
			{
				materialOffset.y = 0;
			}
			arrow.mainTextureOffset = materialOffset;//偏移
		}
	}
}
