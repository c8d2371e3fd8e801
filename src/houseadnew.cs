/*
 * Requests a banner at start and splits the reply on a marker into a click address and an image
 * address. It then loads the image into a texture and shows it through an added UITexture. Clicks
 * are ignored until loading finishes, and each click makes a further request whose reply text is
 * opened.
 */
using UnityEngine;
using System.Collections;
using System.Timers;
using System.Collections.Generic;

[AddComponentMenu("NGUI/Interaction/Button")]
public class houseadnew : MonoBehaviour 
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	
	public int timer;

	public bool destroyads;
	
	private string bannerid="YOUR_BANNER_ID";
	private Texture2D bannerimg;
	private string bannerurl;
	private bool loadedinfo;
	
	public int bwidth=200;
	public int bheight=166;
	private float ratioscale;
	private float newObjectWidth;
	private float newObjectHeight;
	
	public float bxp = 0.75f;
	public float byp = 0.4f;
	
	public static UIButton current;
	
	public Material tempmat;
	
	void Start () 
	{
		// Renames the fourth ancestor, so the object needs at least four parents.
		transform.parent.parent.parent.parent.name = "housead";

		StartCoroutine (loadbanner() );

	}
	void OnClick()
	{
		print("click");
		if(!loadedinfo) return;
		StartCoroutine (makeclick() );
	}
	
	IEnumerator loadbanner()
	{
		print(" loadhttp://ads.example/md.request.php?s="+bannerid+"&o=YOUR_OWNER_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		
		WWW www = new WWW("http://ads.example/md.request.php?s="+bannerid+"&o=YOUR_OWNER_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		
		yield return www;
		
		string[] arr = www.text.Split(new string[] {"-vg-"}, System.StringSplitOptions.None);
		
		// With fewer than three parts the coroutine ends and clicks stay disabled.
		if(arr.Length < 3) yield break;
		
		bannerurl = arr[1];
		
		www =  new WWW(arr[2]);
		
		// LoadImageIntoTexture resizes this texture to the downloaded image.
		bannerimg = new Texture2D(300,250,TextureFormat.RGB24, false);
		
		yield return www;
		
		www.LoadImageIntoTexture(bannerimg);
		
		print("start "+Screen.width);
		
		newObjectWidth = bwidth;
		newObjectHeight = bheight;
		
		loadedinfo = true;
		
		print("loadbanner" );
		this.gameObject.AddComponent(typeof(UITexture));
		
		tempmat.mainTexture = bannerimg;
		
		this.gameObject.GetComponent<UITexture>().material = tempmat;
		this.gameObject.GetComponent<UITexture>().shader = null;
		
	}
	IEnumerator makeclick()
	{
		WWW www = new WWW(bannerurl+"&givelink=1");
		
		yield return www;
		
		Application.OpenURL(www.text);
		
	}
	
	void OnDestroy()
	{
		print("bye ads");
	}
}
