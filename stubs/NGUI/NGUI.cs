// Stand-in for NGUI: the UITexture that shows the house-ad banner, and the UIButton and
// EventDelegate types that houseadnew declares. Nothing is drawn; the values set are kept.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Material material;
	public Shader shader;
}

public class UIButton : MonoBehaviour { }

public class EventDelegate { }
