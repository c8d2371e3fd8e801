using UnityEngine;

public class LoadingWidgetControl : MonoBehaviour {
	public Vector2 dimensionsVector;
	public tk2dTiledSprite loading;
	public float speed = 10;
	public AsyncOperation loadingProcess;
	
	private static LoadingWidgetControl instance = null;
	
	public static LoadingWidgetControl GetInstance() {
		return instance;
	}
	
	void Awake() {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		dimensionsVector = loading.dimensions;
		dimensionsVector.x = 0;
		loading.dimensions = dimensionsVector;
		// The bar survives scene loads so it stays visible while the level loads.
		DontDestroyOnLoad(gameObject);
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		if(loadingProcess != null) {
			// The width shows the progress: a full bar is 800, so progress 0.5 gives 400.
			dimensionsVector.x = loadingProcess.progress * 800f;
		}
		loading.dimensions = dimensionsVector;
	}
}
