/*
 * Drives a fire effect whose strength, maxEmission, falls while the water spray hits it, and
 * scales the glow, smoke, sparks and light with it. Start records each companion emitter's share
 * relative to the summed fire emission. Update applies those shares every frame, fades the looping
 * sound with distance to the car, and shuts everything off once the game is won.
 */
using UnityEngine;

public class FireParticleControl : MonoBehaviour {
	
	
	public Light lightSource;
	public float initIntensity;
	public ParticleEmitter glowParticle ;
	public float glowEmissionRate = 0;
	public ParticleEmitter SmokeParticle;
	public float smokeEmissionRate;
	public ParticleEmitter sparksParticle;
	public float sparksEmissionRate;
	public ParticleEmitter[] fireParticle;
	
	
	public bool beenWatering = false;
	public int particleCount = 0;
	
	public float initMaxEmission = 41;	//设置火焰初始最大最小范围
	public float maxEmission = 41;	//调整火焰大小
	public int decreaseSpeed=2;		//火焰被喷水减少的速率
	float maxDistance;
	float minDistance;

	Transform carTransform = null;
	public float distance = 0;
	
	// Use this for initialization
	void Start () {
	
		audio.loop=true;
		audio.mute= !GameData.isOnSound;
		audio.volume=GameData.soundValue;
		audio.Play();
		
		int totalEmissionRate = 0;
		for(int i = 0; i < fireParticle.Length; i++)
		{
			totalEmissionRate += (int)fireParticle[i].maxEmission;
		}
		// Shares are per unit of fire emission: glow max 20 with a fire total of 40 gives 0.5, so
		// glow later emits half of maxEmission.
		glowEmissionRate = glowParticle.maxEmission/totalEmissionRate;
		smokeEmissionRate = SmokeParticle.maxEmission / totalEmissionRate;
		if(sparksParticle != null)
		{
			sparksEmissionRate = sparksParticle.maxEmission/totalEmissionRate;
		}
		if(lightSource !=null)
		{
			initIntensity=lightSource.intensity;
		}
		maxEmission = initMaxEmission;
		for(int i =0;i<fireParticle.Length;i++)
		{
			fireParticle[i].maxEmission=(int)maxEmission;
			fireParticle[i].minEmission=(int)maxEmission;
			particleCount+=fireParticle[i].particleCount;
		}
		
		carTransform = Car.GetInstance().transform;
		maxDistance = 50;
		minDistance = 20;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameData.isWin)
		{
			for(int i =0;i<fireParticle.Length;i++)
			{
				fireParticle[i].emit = false;
			}
			glowParticle.emit = false;
			SmokeParticle.emit = false;
			if(sparksParticle != null)
			{
				sparksParticle.emit =false;
			}
			audio.mute=true;	
			return;
		}
		particleCount = 0;
		for(int i = 0; i< fireParticle.Length; i++)
		{
			fireParticle[i].minEmission=(int)maxEmission;
			fireParticle[i].maxEmission=(int)maxEmission;
			// Once the fire drops below 1 the emitters stop and the sound is silenced.
			if((int)(maxEmission)<1)
			{
				fireParticle[i].emit=false;
				audio.Stop();
				audio.mute=true;
			}
			particleCount+=fireParticle[i].particleCount;
		}
		{
			distance = Vector3.Distance(transform.position,carTransform.position);
			// Full volume within 20 units, none beyond 50; in between volume drops by the fraction
			// of that 30-unit span, so at 35 units with sound 1 it is 0.5.
			if(distance> minDistance){
			
				if(distance > maxDistance)
				{
					audio.volume = 0;
				}
				else{
					audio.volume = GameData.soundValue - (distance -minDistance)/(maxDistance -  minDistance);
				}
			}else{
				audio.volume=GameData.soundValue;
			}
			

			glowParticle.minEmission=(int)(glowEmissionRate*maxEmission);
			glowParticle.maxEmission=(int)(glowEmissionRate*maxEmission);
			SmokeParticle.minEmission=(int)(smokeEmissionRate*maxEmission);
			SmokeParticle.maxEmission=(int)(smokeEmissionRate*maxEmission);
			if(sparksParticle != null)
			{
				sparksParticle.minEmission=(int)(sparksEmissionRate*maxEmission);
				sparksParticle.maxEmission=(int)(sparksEmissionRate*maxEmission);
			}
		  	if(lightSource!=null)
			{
				// Light intensity scales with the fire: at half of initMaxEmission it is half the
				// starting intensity.
				lightSource.intensity=initIntensity*(maxEmission/initMaxEmission);
			}
		}
	}
	
	//水和火作用，火不断减弱
	void OnParticleCollision(GameObject other) {
		// Only water spray particles, in spray mode while spraying, weaken the fire, by
		// Time.deltaTime times decreaseSpeed per collision call.
		if(GameMain.GetInstance().isSprayMode && other.name.Equals("waterSpray"))
		{
			if(SprayControl.GetInstance().isSpraying)
			{
				if(maxEmission>0){
					beenWatering=true;
					maxEmission -= Time.deltaTime * decreaseSpeed;
				}
				else{
					beenWatering=false;
				}
			}
			else{
				beenWatering=false;
			}
		}
	}
}
