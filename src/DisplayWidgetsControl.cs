using UnityEngine;

/// <summary>
/// Shows widgets one at a time; each click on the first button hides the current widget and shows
/// the next, and after the last one the object destroys itself.
/// </summary>
public class DisplayWidgetsControl : MonoBehaviour {

		
	public GameObject[] widgets;
	public tk2dUIItem[] buttons;
	
	private int currentWidget;
	
	private float time = 0.5f;
	void OnEnable()
	{
		buttons[0].OnClick += OnDestroyDisplay;
	}
	
	void OnDisable()
	{
		buttons[0].OnClick -= OnDestroyDisplay;
	}
	
	// Use this for initialization
	void Start () {
		// Widget 0 stays visible; the others start hidden at scale zero.
		for(int i = 1; i < widgets.Length; i ++)
		{
			widgets[i].transform.localScale = Vector3.zero;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDestroyDisplay()
	{
		if(currentWidget ==  widgets.Length - 1)
		{
			widgets[currentWidget].transform.localScale = Vector3.one;
			Destroy(gameObject);
		}
		else{
			widgets[currentWidget].transform.localScale = Vector3.zero;
			currentWidget ++;
			widgets[currentWidget].transform.localScale = Vector3.one;
		}
	}
}
