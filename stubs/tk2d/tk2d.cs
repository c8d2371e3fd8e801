// Stand-in for 2D Toolkit (tk2d): the sprite, text and UI classes the game's scripts use. Nothing
// is drawn; the values set are kept, and the host's touches fire the UI events.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1);
	public int spriteId;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public void Commit() { }	// nothing to redraw here
}

public class tk2dTiledSprite : MonoBehaviour
{
	public Vector2 dimensions;
}

public class tk2dUIManager : MonoBehaviour { }

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	/// <summary>The host's click: fires OnClick and sends the message; a disabled item or an inactive object ignores it.</summary>
	public virtual void Click()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		OnClick?.Invoke();
		if (sendMessageTarget != null && SendMessageOnClickMethodName != "") sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
	}
}

public class tk2dUIToggleButton : tk2dUIItem
{
	public GameObject onStateGO, offStateGO;
	public string SendMessageOnToggleMethodName = "";
	public bool isOn;
	public event Action<tk2dUIToggleButton> OnToggle;

	/// <summary>A new value swaps the state objects, fires OnToggle and sends the toggle message.</summary>
	public bool IsOn
	{
		get => isOn;
		set
		{
			if (isOn == value) return;
			isOn = value;
			onStateGO?.SetActive(isOn);
			offStateGO?.SetActive(!isOn);
			OnToggle?.Invoke(this);
			if (sendMessageTarget != null && SendMessageOnToggleMethodName != "") sendMessageTarget.SendMessage(SendMessageOnToggleMethodName);
		}
	}

	public override void Click()
	{
		if (enabled && gameObject.activeInHierarchy) IsOn = !IsOn;
	}
}

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonDownEvent, ButtonUpEvent;

	/// <summary>The host's touch going down and up; an inactive button ignores it.</summary>
	public void Press()
	{
		if (gameObject.activeInHierarchy) ButtonDownEvent?.Invoke(this);
	}

	public void Release()
	{
		if (gameObject.activeInHierarchy) ButtonUpEvent?.Invoke(this);
	}
}
