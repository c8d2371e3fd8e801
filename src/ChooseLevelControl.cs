/*
 * Runs the level-select screen: a horizontal strip of pages that follows mouse drags, snaps to a
 * page on release, and marks the current page with a highlighted dot. A short press, up to 0.3
 * seconds, moving more than 0.5 world units turns one page from where the press began; other
 * releases snap to the nearest page. Start wires the back and more-games buttons and starts the
 * music.
 */
using UnityEngine;

public class ChooseLevelControl : MonoBehaviour {

	public LevelButtonControl[] levels;
	public GameObject pagesParent;
	public GameObject[] pages;

	public tk2dSprite[] dots;
    public Camera UICamera;

	public int currentPage;
	
	public float pageInterval = 18;
	
	public float interval;
	private Vector3 begin;
	private Vector3 pressPoint;
	private int pressPage;
	private Vector3 tempPos;
	public Vector3 tempPosition;
	
	private bool isTouch;
	
	public int maxIndex = 19;
	
	public tk2dUIItem b_Goback;
	public tk2dUIItem b_moreGames;
	
	public GameObject loadingPlayerPrefs;
	
	public bool isEnable;
	
	private static ChooseLevelControl instance;
	
	public static ChooseLevelControl GetInstance()
	{
		return instance;
	}
	
	void Start () {
	    
		b_Goback.OnClick += GameData.LoadStartSurface;
		b_moreGames.OnClick += GameData.MoreGames;
		
		instance = this;
	
		isEnable = true;
		
		GameData.loadingPlayerPrefs = loadingPlayerPrefs;
		
		Camera.main.audio.mute = !GameData.isOnBgm;
		Camera.main.audio.volume = GameData.bgmValue;
		Camera.main.audio.Play();
	}
	
	private float pressTime = 0.05f;

	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape)){
			
			GameData.LoadStartSurface();
		}
		FreshDot();

		if(Input.GetMouseButtonDown(0))
        {
          	// The press point and the pages' position are stored, and pressTime is restarted to
          	// time the press.
          	begin = UICamera.ScreenToWorldPoint(Input.mousePosition);
			pressPoint = begin;
			pressPage = currentPage;
			tempPosition = begin;
			tempPos = pagesParent.transform.position;
			isTouch = true;
			pressTime = 0f;
		}
		interval = pagesParent.transform.position.x;
		if(isTouch)
		{
	     	tempPosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
			iTween.Stop(pagesParent);
			tempPos.x+=(tempPosition.x - begin.x);
			// Page n sits at x = -pageInterval*n, so clamping to [-pageInterval*maxIndex, 0] keeps
			// the strip between page 0 and the last page.
			tempPos.x = Mathf.Clamp(tempPos.x, -pageInterval*(maxIndex),0);
			// begin moves every frame, so the drag adds only the per-frame movement; the flick
			// on release is measured from pressPoint and turns from pressPage.
			begin = tempPosition;
			//show image
			pagesParent.transform.position = tempPos;
			currentPage = GetCurrentPage();
			pressTime+=Time.deltaTime;
		}
		
		
		if(Input.GetMouseButtonUp(0))
        {
			isTouch = false;
			if(pressTime <= 0.3f){
		       	// dis is the whole press's horizontal travel; a positive value, dragged right,
		       	// goes back a page.
		       	float dis =  UICamera.ScreenToWorldPoint(Input.mousePosition).x-pressPoint.x;
				currentPage = pressPage;
				if( dis > 0.5f)
				{
					PrePage();
				}
				else if( dis < -0.5f)
				{
			    	NextPage();
				}
				else
				{
					FreshPagesParentRotation();
					
				}
			}
			else{
				FreshPagesParentRotation();
			}

  		 }
	}
	
	
	private void NextPage()
	{
        Debug.Log(" Next Page");
        currentPage ++;
        // Adding maxIndex+1 before the modulo wraps around: with maxIndex 19, page 19 goes to 0
        // here, and in PrePage page 0 goes to 19.
        currentPage = (currentPage+(maxIndex+1))%(maxIndex+1);
        FreshPagesParentRotation();
        
    }
    private void FreshPagesParentRotation()
    {
        if (pagesParent.GetComponent<iTween>() != null)
		{
			iTween.Stop(pagesParent);
		}
		// Moves the strip over 1.2 seconds to page currentPage; stopping a running tween first
		// keeps two moves from fighting.
		tempPos.x = -pageInterval*currentPage;
		iTween.MoveTo(pagesParent,  tempPos, 1.2f);
    }
    private void FreshDot()
    {
        for (int i = 0; i < dots.Length; i++)
        {
            // Every dot gets sprite 33 and the current page's dot gets 32; dots needs at least
            // currentPage+1 entries.
            dots[i].spriteId = 33;
        }
        dots[currentPage].spriteId = 32;
    }
    private void PrePage()
   	{
        Debug.Log(" Pre Page");
        currentPage --;
        currentPage = (currentPage+(maxIndex+1))%(maxIndex+1);
        FreshPagesParentRotation();
    }
    
    private int GetCurrentPage()
    {
    
		var tempIndex = 0;
		var dis = Mathf.Abs(pagesParent.transform.position.x);
		// Rounds to the nearest page: with interval 18 and x -40, 40/18 gives 2 and 40 is not past
		// 36+9, so page 2; x -46 gives page 3.
		tempIndex = (int)(dis/pageInterval);
		if(dis > pageInterval*tempIndex + pageInterval*0.5f)
		{
			 tempIndex++;
		}
		if(tempIndex > maxIndex)
		{
			tempIndex = 0;
		}
		return tempIndex;
	}


	public void  SetLayout()
	{

	}
	
}
