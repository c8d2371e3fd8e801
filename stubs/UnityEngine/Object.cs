// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): the members the game's scripts call, run by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// As in the engine, a destroyed object compares equal to null.
		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives only the name, where Unity appends the type in parentheses.
		/// </summary>
		public override string ToString() => name;

		/// <summary>Builds a fresh copy of a prefab that Resources.Load gave.</summary>
		public static Object Instantiate(Object original)
		{
			// Only a prefab GameObject can be copied: any other Object fails the cast or has no
			// build function, where Unity copies any Object.
			var copy = ((GameObject)original).build();
			copy.name += "(Clone)";
			return copy;
		}

		public static void Destroy(Object o) => Engine.Kill(o);

		/// <summary>
		/// Marks the root of a child's hierarchy, where Unity keeps only root objects and warns for
		/// others.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).transform.root.gameObject.keep = true;

		public static T[] FindObjectsOfType<T>() where T : Component =>
			Engine.components.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Func<GameObject> build;	// set on a prefab
		internal bool keep;
		public readonly Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public GameObject gameObject => this;

		public GameObject(string name) : this(name, null) { }

		internal GameObject(string name, Func<GameObject> build)
		{
			this.name = name;
			this.build = build;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (build == null) Engine.objects.Add(this);
		}

		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Engine.Activate(this, !was);
		}

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		/// <summary>
		/// Matches the name only, with none of Unity's path lookup through slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray()) Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root => parentTransform is null ? this : parentTransform.root;

		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		/// <summary>
		/// Scale is left out, so position and TransformPoint ignore localScale, unlike Unity.
		/// </summary>
		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}
}
