// Stand-in for iTween: each call adds a tween component to the target that, after its delay,
// moves the position or scales the local scale linearly over its time (1 s unless given), then
// sends its oncomplete message to the target. Easing is not kept.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public string tweenName, oncomplete;
	public bool scale;
	public float delay, time = 1, elapsed;
	Hashtable args;
	Vector3 from, to;
	bool begun;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("position", position, "time", time));
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, true);

	/// <summary>Removes the target's tweens without completing them.</summary>
	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) Destroy(t);
	}

	public static void StopByName(string name)
	{
		foreach (var t in FindObjectsOfType<iTween>().Where(t => t.tweenName == name)) Destroy(t);
	}

	static void Launch(GameObject target, Hashtable args, bool scale)
	{
		var t = target.AddComponent<iTween>();
		t.args = args;
		t.scale = scale;
		t.tweenName = args["name"] as string;
		t.oncomplete = args["oncomplete"] as string;
		t.delay = Number("delay", 0);
		t.time = Number("time", 1);
		float Number(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			from = scale ? transform.localScale : transform.position;
			to = args["position"] is Vector3 p ? p : new Vector3(Axis("x", from.x), Axis("y", from.y), Axis("z", from.z));
		}
		float k = time <= 0 ? 1 : Mathf.Clamp((elapsed - delay) / time, 0, 1);
		if (scale) transform.localScale = from + (to - from) * k;
		else transform.position = from + (to - from) * k;
		if (k < 1) return;
		Destroy(this);
		if (oncomplete != null) SendMessage(oncomplete);
	}

	float Axis(string key, float current) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : current;
}
