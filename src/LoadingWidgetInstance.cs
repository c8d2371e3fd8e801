/*
 * Loads the current level's scene additively, giving the operation to the loading widget, if
 * present, so it can track progress.
 */
using UnityEngine;

public class LoadingWidgetInstance : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(LoadingWidgetControl.GetInstance() != null) {
			LoadingWidgetControl.GetInstance().loadingProcess = Application.LoadLevelAdditiveAsync("Level" + GameData.currentLevel);
		} else {
			Application.LoadLevelAdditiveAsync("Level" + GameData.currentLevel);
		}
	}
}
