using UnityEngine;

/// <summary>
/// The truck's water cannon. It sprays while the spray button is held and water remains, and
/// the level is won once every fire in it is out.
/// </summary>
public class SprayControl : MonoBehaviour {
	public ParticleEmitter waterSpray; // its object is named "waterSpray", which the fires check
	public float waterTotal = 100;
	public float waterRemain;
	public float useSpeed = 10; // water used per second of spraying
	public bool isSpraying;
	
	private static SprayControl instance = null;
	
	public static SprayControl GetInstance() {
		return instance;
	}
	
	void Awake() {
		instance = this;
		waterRemain = waterTotal;
		waterSpray.emit = false;
	}
	
	void Update() {
		if(isSpraying) {
			waterRemain -= Time.deltaTime * useSpeed;
			if(waterRemain <= 0) {
				waterRemain = 0;
				OnStopSpray();
			}
		}
		// A fire is out once its maxEmission drops below 1.
		FireParticleControl[] fires = FindObjectsOfType<FireParticleControl>();
		if(fires.Length == 0) {
			return;
		}
		for(int i = 0; i < fires.Length; i++) {
			if((int)fires[i].maxEmission >= 1) {
				return;
			}
		}
		GameMain.GetInstance().SetGameWin();
	}
	
	/// <summary>
	/// Leaving spray mode stops the water.
	/// </summary>
	public void ChangeSprayState(bool isSprayMode) {
		if(!isSprayMode) {
			OnStopSpray();
		}
	}
	
	public void OnStartSpray() {
		if(waterRemain > 0) {
			isSpraying = true;
			waterSpray.emit = true;
		}
	}
	
	public void OnStopSpray() {
		isSpraying = false;
		waterSpray.emit = false;
	}
}
