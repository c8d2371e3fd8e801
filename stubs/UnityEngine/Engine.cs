// Stand-in for the Unity engine's runtime: the frame loop, script messages, coroutines, scene and
// prefab loading, time, input, the log and the other static services the game's scripts call.
// Engine is the host's side: it registers scenes and prefabs, steps frames and lists the objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly List<Object> dead = new List<Object>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public Func<bool> ready;
			public int frame;
		}

		/// <summary>Runs one frame: pending Starts, physics, Update, coroutines, LateUpdate, then the frame's end.</summary>
		public static void Step()
		{
			frame++;
			for (bool any = true; any;)
			{
				any = false;
				foreach (var m in Scripts())
					if (Runs(m) && !m.started) { m.started = any = true; Call(m, "Start"); }
			}
			Physics.Step();
			foreach (var m in Scripts()) if (Runs(m) && m.started) Call(m, "Update");
			foreach (var r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.frame < frame && r.ready()) Resume(r);
			}
			foreach (var m in Scripts()) if (Runs(m) && m.started) Call(m, "LateUpdate");
			foreach (var op in loads.ToArray())
			{
				op.progress = Math.Min(1, op.progress + 0.25f);
				if (op.progress < 1) continue;
				loads.Remove(op);
				Load(op.scene, op.additive);
				op.isDone = true;
			}
			foreach (var o in dead)
			{
				if (o is GameObject go) { objects.Remove(go); go.transform.parent?.children.Remove(go.transform); }
				else if (o is Component c) { components.Remove(c); c.gameObject.components.Remove(c); }
			}
			dead.Clear();
			Time.time += Time.deltaTime;
			Input.EndFrame();
		}

		/// <summary>Destroys every object, kept ones too, for a fresh start.</summary>
		public static void Clear()
		{
			foreach (var o in objects.ToArray()) if (o.transform.parent is null) Kill(o);
			loads.Clear();
			Step();
		}

		static List<MonoBehaviour> Scripts() => components.OfType<MonoBehaviour>().ToList();
		static bool Runs(MonoBehaviour m) => m.awoken && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy;

		internal static void Added(Component c)
		{
			components.Add(c);
			if (c is MonoBehaviour m && c.gameObject.activeInHierarchy) Wake(m);
		}

		static void Wake(MonoBehaviour m)
		{
			if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
			if (m.enabled && !m.destroyed) Call(m, "OnEnable");
		}

		internal static void Activate(GameObject go, bool on)
		{
			foreach (var c in go.components.ToArray())
			{
				if (c is not MonoBehaviour m || m.destroyed) continue;
				if (on) Wake(m);
				else if (m.awoken && m.enabled) Call(m, "OnDisable");
			}
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Activate(child.gameObject, on);
		}

		internal static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go && go.activeInHierarchy) Activate(go, false);
			if (o is MonoBehaviour m && m.awoken && m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnDisable");
			Bury(o);
		}

		static void Bury(Object o)
		{
			o.destroyed = true;
			dead.Add(o);
			if (o is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
			if (o is not GameObject go) return;
			foreach (var c in go.components.ToArray()) Bury(c);
			foreach (var t in go.transform.children.ToArray()) Bury(t.gameObject);
		}

		/// <summary>Calls a script's method by name, private and static ones too; an exception is logged.</summary>
		internal static void Call(Component c, string method, object value = null)
		{
			var type = c.GetType();
			if (!methods.TryGetValue((type, method), out var info))
			{
				for (var t = type; info == null && t != null; t = t.BaseType)
					info = t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
				methods[(type, method)] = info;
			}
			if (info == null) return;
			try { info.Invoke(info.IsStatic ? null : c, info.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.Log("Exception in " + type.Name + "." + method + ": " + e.InnerException); }
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r)
		{
			r.frame = frame;
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Debug.Log("Exception in a coroutine of " + r.owner.GetType().Name + ": " + e); more = false; }
			if (!more) { routines.Remove(r); return; }
			float until = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
			r.ready = r.body.Current switch
			{
				AsyncOperation op => () => op.isDone,
				WWW www => www.Wait,
				_ => () => Time.time >= until,
			};
		}

		internal static AsyncOperation LoadAsync(string scene, bool additive)
		{
			var op = new AsyncOperation { scene = scene, additive = additive };
			loads.Add(op);
			return op;
		}

		/// <summary>Destroys the root objects not kept (unless additive), then builds the scene.</summary>
		internal static void Load(string scene, bool additive)
		{
			if (!scenes.TryGetValue(scene, out var build)) { Debug.Log("Error: no scene named '" + scene + "'"); return; }
			if (!additive)
			{
				foreach (var o in objects.ToArray()) if (o.transform.parent is null && !o.keep) Kill(o);
				Application.loadedLevelName = scene;
			}
			build();
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress;
		public bool isDone;
		internal string scene;
		internal bool additive;
	}

	/// <summary>Fetches its URL with HttpClient in the background.</summary>
	public class WWW
	{
		static HttpClient client;
		readonly Task<byte[]> fetch;

		public WWW(string url)
		{
			client ??= new HttpClient();
			fetch = Task.Run(async () =>
			{
				try { return await client.GetByteArrayAsync(url); }
				catch (Exception e) { Debug.Log("WWW " + url + ": " + e.Message); return new byte[0]; }
			});
		}

		// A coroutine waiting on the fetch holds the frame until it is done (10 s at most a frame),
		// so a run does not depend on how fast the frames go.
		internal bool Wait() => fetch.Wait(10000);

		public string text => Encoding.UTF8.GetString(fetch.Result);
		public void LoadImageIntoTexture(Texture2D texture) => texture.imageBytes = fetch.Result;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// This always reports LinuxPlayer, whatever runs it, unlike Unity, which reports the
		/// actual platform.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static void LoadLevel(string name) => Engine.Load(name, false);
		public static AsyncOperation LoadLevelAsync(string name) => Engine.LoadAsync(name, false);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Engine.LoadAsync(name, true);
		/// <summary>
		/// The URL is only logged, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		/// <summary>The prefab the host registered at that path, or null.</summary>
		public static Object Load(string path)
		{
			if (!loaded.TryGetValue(path, out var prefab) && Engine.prefabs.TryGetValue(path, out var build))
				loaded[path] = prefab = new GameObject(path, build);
			return prefab;
		}
	}

	public static class Time
	{
		/// <summary>
		/// The frame time is fixed at 1/30 s and added to Time.time by each Step. Unity measures
		/// each frame and does not let scripts set deltaTime.
		/// </summary>
		public static float deltaTime = 1 / 30f;
		public static float time;
	}

	/// <summary>The host sets the frame's input; a key release and the mouse's press and release last one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static KeyCode keyUp;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool wasHeld;

		/// <summary>
		/// The button argument is ignored: every index reads the one mouse state the host sets,
		/// unlike Unity, which tracks each button separately.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => mouseHeld && !wasHeld;
		public static bool GetMouseButtonUp(int button) => !mouseHeld && wasHeld;
		/// <summary>
		/// Only the single key the host set for this frame reports as released. Unity reports every
		/// key released in the frame.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => keyUp == key;
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

		internal static void EndFrame()
		{
			wasHeld = mouseHeld;
			keyUp = KeyCode.None;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 800 by 600, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width => 800;
		public static int height => 600;
	}

	public static class Handheld
	{
		/// <summary>
		/// This only logs, where Unity vibrates the device.
		/// </summary>
		public static void Vibrate() => Debug.Log("Vibrate");
	}
}
