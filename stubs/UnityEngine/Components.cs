// Stand-in for the Unity engine's plain components and assets (Camera, Light, AudioSource,
// Renderer, Material, Shader, Texture): nothing is drawn or heard, each keeps the values set.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera");

		/// <summary>An orthographic mapping of the 800x600 screen around the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AudioSource : Behaviour
	{
		public bool mute, loop, isPlaying;
		public float volume = 1, pitch = 1;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
	}

	public class Shader : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public byte[] imageBytes;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}

// changeScene imports this namespace; nothing in it is called.
namespace UnityEngine.UI
{
	internal class Graphic { }
}
