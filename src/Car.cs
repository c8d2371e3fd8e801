/*
 * Holds the car's wheel colliders, lights, engine sounds, camera points and driving limits, and
 * exposes the most recently woken car through GetInstance.
 */
using UnityEngine;

public class Car : MonoBehaviour {

		public WheelCollider wfl;
		public WheelCollider wfr;
		public WheelCollider[] wbl;
		public WheelCollider[] wbr;
		
		//车灯
		public Light rightLight;
		public Light leftLight;

		
		private static Car instance;
		
		public float nowCarBreakToque;//当前刹车扭矩

		public AudioSource[] motoSounds;//引擎声音

		public AudioSource currentMotoSound;//当前使用的引擎声音


		public GameObject[] godPoint;
	
		public Camera fistCamera;

		public GameObject targetPoint;
	
		public static Car GetInstance()
		{
			return instance;
		}
	
		void Awake()
		{
			// Detaching to the scene root and naming it Car lets collision checks elsewhere match
			// it by the name Car.
			transform.parent = null;
			gameObject.name = "Car";
			instance = this;
		}
	
		// Use this for initialization
		void Start () {
			nowCarBreakToque = carBreakToque;
			currentMotoSound = motoSounds[0];
			// Every engine sound starts at zero volume, muted when sound is off.
			for(int i = 0; i < motoSounds.Length; i++)
			{
				motoSounds[i].mute = ! GameData.isOnSound;
				motoSounds[i].volume = 0;	
			}
		}
		
		// Update is called once per frame
		void Update () {
		}
		public float maxSteer = 30f; //最大转向角
		public float maxMoto = 10f;//最大引擎力矩
		public float carBreakToque = 5f;//刹车扭矩
		public float m_time;//奖励时间
}
