/*
 * Runs a driving level. Start wires the on-screen gas, brake, view, pause and spray buttons to the
 * Car singleton, and sets the cameras and the per-level time limit in GameData. The button
 * handlers only set torque and brake values on the car. Each frame Update turns those values into
 * brake torques, lamp states and engine-sound fades, counts down GameData.gameTime and steers wfl
 * and wfr. The timer runs only while GameData.isStop, isWin and isGameOver are all false.
 * SetGameWin raises those flags and spawns the win menu, and GameOverMenu watches the same time
 * value for a timeout.
 */
using UnityEngine;

/// <summary>
/// Game main.
/// control all the game  logic.
/// </summary>
public class GameMain : MonoBehaviour {
	public Car carTarget;
	public tk2dTextMesh Timetext;
	public tk2dButton gasButton;
	public tk2dButton breakeButton;
	public tk2dUIToggleButton TierodButton;
	public tk2dUIItem changeViewButton;
	public tk2dUIToggleButton stopButton;
	public tk2dUIManager uiManager;
	public StopMenu stopMenu;
	
	public Camera fistCamera;
	/// <summary>
	/// 1 selects fistCamera and 2 selects godCamera; Awake starts at 2 and ChangeView alternates
	/// between them.
	/// </summary>
	public int cameraIndex;
	public CameraFollow godCamera;
	public AudioSource bgmSound;
	public PanCtrl pan;
	
	public bool isSprayMode;
	public MPJoystick sprayJoyStick;
	public SprayControl spray;
	public tk2dUIToggleButton controlModeChangeButton;
	public FlashControl spraySpriteFlash;
	public GameObject truckMenu;
	public GameObject sprayMenu;
	public tk2dButton sprayButton;
	
	public tk2dSprite sprayButtonSprite;
	public tk2dTiledSprite waterGroove;
	/// <summary>
	/// Copy of the waterGroove dimensions taken in Start; only y is rewritten in spray mode, so the
	/// width stays as authored.
	/// </summary>
	Vector2 dimensionsVector;
	
	public GameObject loadingPlayerPrefs;
	
	/// <summary>
	/// True from the first gas press until Update fades the engine volume to zero, so OnGasDown
	/// starts the sound only once per fade.
	/// </summary>
	private bool isMotoSoundPlaying;
	
	/// <summary>
	/// Start overwrites these four fields with 150, 120, 75 and 25, so values set in the inspector
	/// are replaced.
	/// </summary>
	public float time = 100; // this level time.
	public int winGold = 20; // if player remain this time when win --> three star.
	public int winGilver = 10; // if player remain this time when win --> two star.
	public int winCopper = 5; // if player remain this time when win --> one star.
	
	/// <summary>
	/// Set in Awake; if several instances exist, the last one to wake is returned.
	/// </summary>
	private static GameMain instance = null;
	public static GameMain GetInstance() {
		return instance;
	}
	
	void Awake() {
		instance = this;
		cameraIndex = 2;
		if(GameData.isDebugVersioin && Application.platform == RuntimePlatform.WindowsEditor && Application.loadedLevelName.Contains("Level") && Application.loadedLevelName != "Airport") {
			Debug.Log(" name is : " + Application.loadedLevelName);
			// Takes the characters after the five-letter "Level" prefix, e.g. a scene named Level7
			// gives level 7.
			GameData.currentLevel = int.Parse( Application.loadedLevelName.Substring(5));
			Debug.Log( "Current Level : " + GameData.currentLevel );
		}
	}
	
	// Use this for initialization
	void Start() {
		transform.parent = null; // change hierachy
		// Init all member
		carTarget = Car.GetInstance();
		carTarget.rigidbody.centerOfMass = new Vector3(0, 0, 0); // Change the position of gravity
		// These handlers only set torque values; Update reads them every frame to apply brakes and
		// sound.
		gasButton.ButtonUpEvent += OnGasUp;
		gasButton.ButtonDownEvent += OnGasDown;
		breakeButton.ButtonUpEvent += OnBreakUp;
		breakeButton.ButtonDownEvent += OnBreakDown;
		changeViewButton.OnClick += ChangeView;
		stopButton.OnToggle += StopGame;
		
		// Set button color and alpah is 0.6
		gasButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
		breakeButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
		TierodButton.offStateGO.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
		TierodButton.onStateGO.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
		
		// Set camere
		godCamera.target = carTarget.targetPoint;
		// The god camera starts in use and the first-person camera from the car starts disabled,
		// matching cameraIndex 2 set in Awake.
		godCamera.godPoint = carTarget.godPoint[0];
		godCamera.changeValue = 5f;
		godCamera.isGod = true;
		godCamera.SetIn();
		fistCamera = carTarget.fistCamera;
		godCamera.enabled = true;
		fistCamera.enabled = false;

		if(GameData.isOnBgm) {
			bgmSound.volume = GameData.bgmValue;
			bgmSound.loop = true;
			bgmSound.Play();
		}
		
		// Car light if nil we are in airport
		if(carTarget.rightLight != null) {
			carTarget.rightLight.enabled = false;
			carTarget.leftLight.enabled = false;
		}
		
		// Init gold , gliver , copper
		winGold = 120;
		winGilver = 75;
		winCopper = 25;

		// Init game time
		time = 150;
		
		// Copied into GameData because GameWinMenu reads the thresholds from there when grading
		// and animating stars.
		GameData.winGold = winGold;
		GameData.winGilver = winGilver;
		GameData.winCopper = winCopper;
		GameData.Reset();
		GameData.loadingPlayerPrefs = loadingPlayerPrefs;
		
		// +45s / 5 levels
		GameData.gameTime = time + 45 * ((GameData.currentLevel - 1) / 5);

		sprayButton.ButtonDownEvent += OnSprayButtonDown;
		sprayButton.ButtonUpEvent += OnSprayButtonUp;
		// set button statu of spray
		sprayMenu.SetActive(false);
		truckMenu.SetActive(true);
		spray = SprayControl.GetInstance();
		dimensionsVector = waterGroove.dimensions;
	}
	
	void StopGame(tk2dUIToggleButton obj) {
		// Shows the pause menu when the toggle reads off and hides it when it reads on.
		if(!stopButton.IsOn) {
			stopMenu.Show();
		} else {
			stopMenu.Hide();
		}
	}

	void ChangeView() {
		// (2 % 2) + 1 = 1 and (1 % 2) + 1 = 2, so each press flips between the two cameras.
		cameraIndex = (cameraIndex % 2) + 1;
		
		if(cameraIndex == 1) {
			godCamera.enabled = false;
			fistCamera.enabled = true;
			// Both the component and its GameObject are switched, so only one camera object stays
			// active at a time.
			fistCamera.gameObject.SetActive(true);
			godCamera.gameObject.SetActive(false);
		} else if(cameraIndex == 2) {
			godCamera.enabled = true;
			fistCamera.enabled = false;
			fistCamera.gameObject.SetActive(false);
			godCamera.gameObject.SetActive(true);
		}
	}

	void OnGasDown(tk2dButton source) {
		gasButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1f);
		int directionFlag = 1;
		// Torque is positive only while TierodButton is on; when it is off, gas drives with
		// negative torque, e.g. maxMoto 50 gives -50 on both wheels.
		if(!TierodButton.IsOn) {
			directionFlag = -1;
		}
		carTarget.wfr.motorTorque = directionFlag * carTarget.maxMoto;
		carTarget.wfl.motorTorque = directionFlag * carTarget.maxMoto;
		
		if(!isMotoSoundPlaying) {
			carTarget.currentMotoSound.Play();
			isMotoSoundPlaying = true;
		}
	}
	
	void OnGasUp(tk2dButton source) {
		gasButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
		// Zero torque on wfr is the condition Update uses to apply brake torque and fade the
		// engine sound.
		carTarget.wfr.motorTorque = 0;
		carTarget.wfl.motorTorque = 0;
	}
	
	void OnBreakDown(tk2dButton source) {
		// Update treats exactly 100 as the braking state that lights both lamps, so this constant
		// and that check must match.
		carTarget.nowCarBreakToque = 100f;
		breakeButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1f);
	}
	
	void OnBreakUp(tk2dButton source) {
		carTarget.nowCarBreakToque = carTarget.carBreakToque;
		breakeButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
	}
	
	void Update() {
		// Runs every frame once the game is over or won, not only on the frame the flag changes.
		if(GameData.isGameOver) {
			bgmSound.Stop();
		}
		if(GameData.isWin) {
			bgmSound.Stop();
		}
		// Refresh game time
		if(!GameData.isStop && !GameData.isWin && !GameData.isGameOver) {
			GameData.gameTime -= Time.deltaTime;
			// Truncation and clamping affect the display only; e.g. 12.7 shows TIME:12s and -1.5
			// shows TIME:0s. GameOverMenu tests the raw value.
			int sTime = (int)GameData.gameTime;
			if(sTime < 0) {
				sTime = 0;
			}
			Timetext.text = "TIME:" + sTime.ToString() + "s";
			Timetext.Commit();
		}
		
		// pan.angle as a fraction of a full turn scales maxSteer and is negated, e.g. angle 90
		// with maxSteer 30 gives -7.5.
		carTarget.wfl.steerAngle = -(pan.angle / 360) * carTarget.maxSteer;
		carTarget.wfr.steerAngle = -(pan.angle / 360) * carTarget.maxSteer;
		// On PC the keyboard axis replaces the pan steering computed just above.
		if(GameData.isPC) {
			carTarget.wfl.steerAngle = Input.GetAxis("Horizontal") * carTarget.maxSteer;
			carTarget.wfr.steerAngle = Input.GetAxis("Horizontal") * carTarget.maxSteer;
		}
		// Car light if nil we are in airport
		if(carTarget.leftLight != null) {
			// Both lamps are on while the brake is held.
			if(carTarget.nowCarBreakToque == 100f) {
				carTarget.leftLight.enabled = true;
				carTarget.rightLight.enabled = true;
			} else {
				carTarget.leftLight.enabled = false;
				carTarget.rightLight.enabled = false;
			}
			// Under forward torque, steering past 5 either way lights one side only and overrides
			// the brake state above; e.g. a steer angle of 10 lights only the right lamp.
			if(carTarget.wfl.motorTorque > 0) {
				if(carTarget.wfl.steerAngle > 5f) {
					carTarget.rightLight.enabled = true;
					carTarget.leftLight.enabled = false;
				}
				if(carTarget.wfl.steerAngle < -5f) {
					carTarget.rightLight.enabled = false;
					carTarget.leftLight.enabled = true;
				}
			}
		}
		
		// With the gas released, wfl, wfr and every entry of wbl and wbr get the current brake
		// torque: carBreakToque normally, 100 while the brake is held.
		if(carTarget.wfr.motorTorque == 0) {
			carTarget.wfl.brakeTorque = carTarget.nowCarBreakToque;
			carTarget.wfr.brakeTorque = carTarget.nowCarBreakToque;
			for(int i = 0; i < carTarget.wbl.Length; i++) {
				carTarget.wbl[i].brakeTorque = carTarget.nowCarBreakToque;
			}
			for(int i = 0; i < carTarget.wbr.Length; i++) {
				carTarget.wbr[i].brakeTorque = carTarget.nowCarBreakToque;
			}
			
			// The fade is a fixed 0.01 per frame, so pitch settles near 0.5 and a volume of 1
			// reaches silence in about 100 frames. Clearing the flag lets the next gas press
			// restart the sound.
			if(carTarget.currentMotoSound.pitch > 0.5f) {
				carTarget.currentMotoSound.pitch -= 0.01f;
			}
			if(carTarget.currentMotoSound.volume > 0.01f) {
				carTarget.currentMotoSound.volume -= 0.01f;
			} else {
				carTarget.currentMotoSound.volume = 0.0f;
				isMotoSoundPlaying = false;
				carTarget.currentMotoSound.Stop();
			}
		} else {
			// While the gas is held, the brakes are released on all wheels and the sound ramps
			// back up, pitch toward 0.95 and volume toward GameData.soundValue.
			carTarget.wfl.brakeTorque = 0;
			carTarget.wfr.brakeTorque = 0;
			for(int i = 0; i < carTarget.wbl.Length; i++) {
				carTarget.wbl[i].brakeTorque = 0;
			}
			for(int i = 0; i < carTarget.wbr.Length; i++) {
				carTarget.wbr[i].brakeTorque = 0;
			}
			if(carTarget.currentMotoSound.pitch < 0.95f) {
				carTarget.currentMotoSound.pitch += 0.01f;
			}
			if(carTarget.currentMotoSound.volume < GameData.soundValue) {
				carTarget.currentMotoSound.volume += 0.01f;
			}
		}
		if(isSprayMode) {
			// The bar is 194 high when the tank is full and shrinks with waterRemain relative to
			// waterTotal; only y changes.
			dimensionsVector.y = 194 * (spray.waterRemain / spray.waterTotal);
			waterGroove.dimensions = dimensionsVector;
		}
	}

	public void SetDashToggleEnable(bool isEnable) {
		if(isEnable) {
			spraySpriteFlash.StartFlash();
		} else {
			spraySpriteFlash.StopFlash();
		}
	}
	
	public void SetButtonEnable(bool value) {
		// Hides or shows only the gas button; brake and the other controls are untouched.
		gasButton.gameObject.SetActive(value);
	}
	
	public void SetGameWin() {
		// The guard makes a second call, such as on a later frame, a no-op, so only one win menu
		// is spawned.
		if(GameData.isWin) {
			return;
		}
		// isStop freezes the timer in Update, so the gameTime left at this moment is what
		// GameWinMenu grades.
		GameData.isStop = true;
		GameData.isWin = true;
		GameObject uiManagerObject = GameObject.Find("tk2dUIManager");
		GameObject winMenu = (GameObject)Instantiate(Resources.Load("Prefab/WinMenu"));
		// The menu is parented under the object named tk2dUIManager; GameWinMenu.Start later
		// clears the parent again.
		winMenu.transform.parent = uiManagerObject.transform;
	}
	
	public void ShowTip(string notice) {
	}
	
	public void OnChangeDrivingMode() {
		isSprayMode = !isSprayMode;
		// A kinematic rigidbody holds the truck still while spraying; toggling back restores
		// physics.
		carTarget.rigidbody.isKinematic = isSprayMode;
		truckMenu.SetActive(!isSprayMode);
		sprayMenu.SetActive(isSprayMode);
		spray.ChangeSprayState(isSprayMode);
		FlashControl.GetInstance().StopFlash();
	}
	
	/// <summary>
	/// Spray button presses are ignored unless spray mode is on; the release handler below does the
	/// same.
	/// </summary>
	public void OnSprayButtonDown(tk2dButton btn) {
		if(isSprayMode){
			SprayControl.GetInstance().OnStartSpray();
		}
	}
	
	public void OnSprayButtonUp(tk2dButton btn) {
		if(isSprayMode){
			SprayControl.GetInstance().OnStopSpray();
		}
	}
}
