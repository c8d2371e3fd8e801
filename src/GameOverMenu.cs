/*
 * Shows the game-over panel once, either when GameData.isGameOver is set elsewhere or when
 * gameTime runs out. It then pauses play through GameData.isStop and plays a sound after a short
 * delay. The panel stays at zero scale until Show grows it.
 */
using UnityEngine;

public class GameOverMenu : MonoBehaviour {

	public tk2dUIItem chooseButton;
	public tk2dUIItem retryButton;
	public tk2dUIItem backButton;
	public tk2dSprite textSprit;
	
	public AudioSource gameOverSound;
	
	public bool isOn = false;
	
	void OnEnable() {
		// Subscriptions added here are removed in OnDisable, so re-enabling does not stack
		// handlers.
		backButton.OnClick += GameData.LoadStartSurface;
		chooseButton.OnClick += GameData.LoadChooseLevel;
	}
	
	void OnDisable() {
		backButton.OnClick -= GameData.LoadStartSurface;
		chooseButton.OnClick -= GameData.LoadChooseLevel;
	}

	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3(0, 0, 1);
		retryButton.OnClick += OnReSet;
	}
	
	void OnReSet() {
		GameData.InstantiateLoading();
		StartCoroutine( GameData.WaitAndLoadLevel(1f) );
	}
	
	void Update() {
		// isOn makes each trigger fire once; a timeout also sets isGameOver itself.
		if(GameData.isGameOver && !isOn) {
			Show();
			isOn = true;
			if(GameData.isOnBgm) {
				// A MoveTo with no target is used only as a 0.5 s timer whose oncomplete calls
				// PlayGameOverSound.
				iTween.MoveTo(gameObject, iTween.Hash(
						"name", "playGameOverSound",
   						"time", 0.5,
						"oncomplete", "PlayGameOverSound"));
			}
		}
		if(GameData.gameTime <= 0 && !isOn) { // test timeout
			Show();
			isOn = true;
			GameData.isGameOver = true;
			if(GameData.isOnBgm) {
				iTween.MoveTo(gameObject, iTween.Hash(
						"name", "playGameOverSound",
   						"time", 0.5,
						"oncomplete", "PlayGameOverSound"));
			}
		}
	}

	public void PlayGameOverSound() {
		gameOverSound.volume = GameData.soundValue;
		gameOverSound.loop = false;
		gameOverSound.Play();
	}
	
	public void Show() {
		Instantiate(Resources.Load("housead"));
		transform.localScale = new Vector3(0, 0, 1);
		// isStop halts the GameMain timer while the panel is up; Hide clears it again.
		GameData.isStop = true;
		iTween.ScaleTo(gameObject, iTween.Hash("name", "gameovermenu",
					"time", 0.5, 
					"x", 1, 
					"y", 1, 
					"EaseType", "easeOutBack"));
	}
	
	public void Hide() {
		iTween.StopByName("gameovermenu");
		transform.localScale = new Vector3(0, 0, 1);
		GameData.isStop = false;
	}
	
}
