/*
 * Configures one level-select button from the saved grade for its level, shown as one to three
 * stars. It unlocks the button when a grade is saved, when it is level 1, or when the previous
 * level has at least one star. Debug builds unlock every button.
 */
using UnityEngine;
using System;

public class LevelButtonControl : MonoBehaviour {
	public tk2dUIItem button;
	public tk2dSprite lockLevel;
	public tk2dTextMesh levelNum;
	public tk2dSprite star1;
	public tk2dSprite star2;
	public tk2dSprite star3;
	
	private int level = -1;
	private int grade = -1;
	
	void OnEnable() {
		// Everything after the first seven characters of the name is the level, e.g. seven prefix
		// characters then 4 gives level 4.
		level = Convert.ToInt32(button.name.Substring(7));
		levelNum.text = gameObject.name.Substring(7);
		if(GameData.isDebugVersioin) {
			grade = PlayerPrefs.GetInt("DebugLevel" + level, -1);
		} else {
			grade = PlayerPrefs.GetInt("Level" + level, -1);
		}
		switch (grade) {
		case -1:
			star1.gameObject.SetActive(false);
			star2.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			// A level never played unlocks only as level 1 or when the previous level's saved
			// grade is above 0.
			if(level == 1 || PlayerPrefs.GetInt("Level" + (level - 1), -1) > 0) {
				SetButtonEnable(true);
			} else {
				SetButtonEnable(false);
			}
			break;
		case 0:
			SetButtonEnable(true);
			star1.gameObject.SetActive(false);
			star2.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			break;
		case 1:
			SetButtonEnable(true);
			star2.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			break;
		case 2:
			SetButtonEnable(true);
			star3.gameObject.SetActive(false);
			break;
		case 3:
			SetButtonEnable(true);
			break;
		}
		if(GameData.isDebugVersioin) {
			SetButtonEnable(true);
		}
	}
	
	void OnDisable() {
		// Removes the handler that SetButtonEnable(true) added.
		button.OnClick -= LoadLevel;
	}
	
	void LoadLevel() {
		if(ChooseLevelControl.GetInstance().isEnable) {
			GameData.currentLevel = level;
			GameData.InstantiateLoading();
			StartCoroutine(GameData.WaitAndLoadLevel(2f));
			// Clearing isEnable blocks further button taps while the level loads.
			ChooseLevelControl.GetInstance().isEnable = false;
		}
	}
	
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void SetButtonEnable(bool flag) {
		if(flag) {
			levelNum.gameObject.SetActive(true);
			lockLevel.renderer.enabled = false;
			button.OnClick += LoadLevel;
			button.enabled = true;
		} else {
			levelNum.gameObject.SetActive(false);
			button.enabled = false;
		}
	}
}
