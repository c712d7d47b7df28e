// Stand-in for iTween: MoveTo and RotateTo move an object over the given time with the given ease,
// in local or world space, then send onComplete to onCompleteTarget.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad }

	Hashtable args;
	bool rotate;
	Vector3 from, to;
	float elapsed;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < pairs.Length; i += 2) table[pairs[i]] = pairs[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool rotate)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.rotate = rotate;
		tween.from = tween.Current;
		Vector3 goal = tween.from;
		if (args.ContainsKey("x")) goal.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) goal.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) goal.z = Convert.ToSingle(args["z"]);
		if (rotate) goal = new Vector3(Near(tween.from.x, goal.x), Near(tween.from.y, goal.y), Near(tween.from.z, goal.z));
		tween.to = goal;
	}

	// The goal angle nearest to the start, so that a rotation takes the short way round.
	static float Near(float start, float goal)
	{
		float d = (goal - start) % 360;
		if (d > 180) d -= 360;
		if (d < -180) d += 360;
		return start + d;
	}

	bool IsLocal { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

	Vector3 Current
	{
		get
		{
			if (rotate) return IsLocal ? transform.localEulerAngles : transform.eulerAngles;
			return IsLocal ? transform.localPosition : transform.position;
		}
		set
		{
			if (rotate && IsLocal) transform.localEulerAngles = value;
			else if (rotate) transform.eulerAngles = value;
			else if (IsLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update()
	{
		float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(time > 0 ? elapsed / time : 1f);
		// Any ease but easeInOutQuad, or no easetype at all, gives a linear move in this stub;
		// iTween itself has many more ease types and uses easeOutExpo when none is given.
		if (args.ContainsKey("easetype") && (EaseType)args["easetype"] == EaseType.easeInOutQuad)
			t = t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		Current = from + (to - from) * t;
		if (elapsed < time) return;
		Destroy(this);
		GameObject target = args["onCompleteTarget"] as GameObject ?? gameObject;
		if (args.ContainsKey("onComplete")) target.SendMessage((string)args["onComplete"]);
	}
}
