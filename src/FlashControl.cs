/*
 * Blinks a sprite between full and half alpha while flashing is on; StartFlash and StopFlash
 * switch it, and SetLight forces either color. The latest woken instance is reachable through
 * GetInstance.
 */
using UnityEngine;

public class FlashControl : MonoBehaviour {
    public bool inLightColor;
    private Color lightColor;
    private Color darkColor;
    public tk2dSprite flashSprite;
    public bool inFlashing;
    
    float leftTime = 5;
    public float FlashInterval = 0.5f;
    private static FlashControl instance = null;
    
	public static FlashControl GetInstance() 
	{
		return instance;
	}
	void Awake()
	{
	    instance = this;
	    lightColor = new Color(1,1,1);
	    darkColor = new Color(1,1,1,0.5f);
	    inLightColor = true;
	}
	void Update()
	{
		if(inFlashing)
		{
		    leftTime -= Time.deltaTime;
		    // The first toggle comes FlashInterval after StartFlash, then the color flips every
		    // FlashInterval seconds.
		    if(leftTime <= 0)
		    {
		        leftTime = FlashInterval;
		        if(inLightColor)
		        {
		            inLightColor = false;
		            flashSprite.color = darkColor;
		        }
		        else
		        {
		            inLightColor = true;
		            flashSprite.color = lightColor;
		        }
		    }
		}
	}
	
	public void StartFlash()
	{
		if(!inFlashing)
		{
		    leftTime = FlashInterval;
		    inFlashing = true;
		}
	}
	
	public void SetLight(bool value)
	{
	    inLightColor = value;
	    if(value)
	    {
	        flashSprite.color = lightColor;
	    }
	    else
	    {
	        flashSprite.color = darkColor;
	    }
	}
	
	public void StopFlash()
	{
		 // Stopping leaves the sprite in whichever color it last had; call SetLight to pick one.
		 if(inFlashing)
		{
		    leftTime = 0;
		    inFlashing = false;
		}
	}
}
