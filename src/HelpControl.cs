using UnityEngine;

/// <summary>
/// Shows help pages laid side by side under one parent and slides the parent so the current page is
/// in view. On the last page the next button is swapped for a main-menu button. Escape, OnBack and
/// MainMenu stop the camera audio and return to the start screen.
/// </summary>
public class HelpControl : MonoBehaviour {
	
	public tk2dUIItem b_nextPage;
	public tk2dUIItem b_mainmenu;
	public GameObject pagesParent;
	public GameObject[] pages;
	
	// show which image
	public int maxIndex = 3;
	public int currentPage;
	public float pageInterval = 3.3f;
	// the temp position
	private Vector3 tempPos;
	
	// Use this for initialization
	void Start () {
		Camera.main.audio.mute = false;
		Camera.main.audio.Play();
		tempPos = pagesParent.transform.position;
		FreshPagesParentRotation();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			OnBack();
		}
	}
	
	public void OnBack() {
		Camera.main.audio.Stop();
		GameData.LoadStartSurface();
	}
	
	private void NextPage()
	{
		if(currentPage == maxIndex)
		{
			OnBack();
		}
		Debug.Log(" Next Page");
		currentPage ++;
		// Clamping keeps currentPage within 0 to maxIndex.
		currentPage = Mathf.Clamp(currentPage, 0, maxIndex);
		FreshPagesParentRotation();
	}
	
	public void MainMenu() {
		Camera.main.audio.Stop();
		GameData.LoadStartSurface();
	}
	
	private void FreshPagesParentRotation() {
		if(pagesParent.GetComponent<iTween>() != null) {
			// Stops a running slide so a new move does not fight it.
			iTween.Stop(pagesParent);
		}
		// Page n sits at x = -pageInterval * n, e.g. page 2 slides to -6.6.
		tempPos.x = -pageInterval * currentPage;
		iTween.MoveTo(pagesParent, tempPos, 1.2f);
		if(currentPage == maxIndex) {
			b_mainmenu.gameObject.SetActive(true);
			b_nextPage.gameObject.SetActive(false);
		} else {
			b_mainmenu.gameObject.SetActive(false);
			b_nextPage.gameObject.SetActive(true);
		}
	}

	private void PrePage()
	{
		if(currentPage == 0)
		{
			OnBack();
		}
		Debug.Log(" Pre Page");
		currentPage --;
		currentPage = Mathf.Clamp(currentPage, 0, maxIndex);
		FreshPagesParentRotation();
	}
}
