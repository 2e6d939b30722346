// Replacement for the iTween tween library: a component on the target that eases a value each frame and calls back.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutCubic, easeOutBack }
	public enum LoopType { none, pingPong }

	enum Kind { ScaleTo, MoveBy, RotateBy, ValueTo }

	Kind kind;
	Hashtable args;
	float time = 1f, delay, elapsed, eased;
	EaseType easeType = EaseType.linear;
	LoopType loopType = LoopType.none;
	bool started, backwards;
	Vector3 from, to;

	// --- launching ---

	public static void ScaleTo (GameObject target, Vector3 scale, float time) {
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void ScaleTo (GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }

	public static void MoveBy (GameObject target, Vector3 amount, float time) {
		Launch(target, Kind.MoveBy, Hash("amount", amount, "time", time));
	}

	/// <summary>"amount" is in whole turns per axis, as in iTween.</summary>
	public static void RotateBy (GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }

	/// <summary>Eases the float "from" to "to", passing each value to "onupdate".</summary>
	public static void ValueTo (GameObject target, Hashtable args) { Launch(target, Kind.ValueTo, args); }

	/// <summary>Ends every tween on target, without callbacks.</summary>
	public static void Stop (GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.enabled = false;
			Destroy(tween);
		}
	}

	/// <summary>Key, value, key, value ... into a Hashtable.</summary>
	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	// These two let an anonymous method (which has no type of its own) be the last value.
	public static Hashtable Hash (object k0, object v0, object k1, object v1, object k2, object v2, object k3, object v3, object k4, Action<object> v4) {
		return Hash(new object[] { k0, v0, k1, v1, k2, v2, k3, v3, k4, v4 });
	}

	public static Hashtable Hash (object k0, object v0, object k1, object v1, object k2, object v2, object k3, object v3, object k4, Action<float> v4) {
		return Hash(new object[] { k0, v0, k1, v1, k2, v2, k3, v3, k4, v4 });
	}

	static void Launch (GameObject target, Kind kind, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
		if (args.Contains("easetype")) tween.easeType = (EaseType)args["easetype"];
		if (args.Contains("looptype")) tween.loopType = (LoopType)args["looptype"];
	}

	// --- running ---

	void Update () {
		if (!started) {
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(Ease(backwards ? 1f - t : t));
		CallBack("onupdate", kind == Kind.ValueTo ? (object)(from.x + (to.x - from.x) * eased) : null);
		if (t < 1f) return;
		CallBack("oncomplete", args["oncompleteparams"]);
		if (loopType == LoopType.none) {
			enabled = false;
			Destroy(this);
			return;
		}
		elapsed = 0f;
		backwards = !backwards;
	}

	void Begin () {
		started = true;
		CallBack("onstart", null);
		if (kind == Kind.ScaleTo) {
			from = transform.localScale;
			to = (Vector3)args["scale"];
		} else if (kind == Kind.ValueTo) {
			from = new Vector3(Convert.ToSingle(args["from"]), 0f, 0f);
			to = new Vector3(Convert.ToSingle(args["to"]), 0f, 0f);
		} else {
			to = (Vector3)args["amount"];
			if (kind == Kind.RotateBy) to *= 360f;
		}
	}

	/// <summary>Puts the tweened value at eased progress e (0..1; beyond for easeOutBack).</summary>
	void Apply (float e) {
		float step = e - eased;
		eased = e;
		if (kind == Kind.ScaleTo)
			transform.localScale = from + (to - from) * e;
		else if (kind == Kind.MoveBy)
			transform.localPosition += to * step;
		else if (kind == Kind.RotateBy)
			transform.localEulerAngles += to * step;
	}

	float Ease (float t) {
		if (easeType == EaseType.easeOutCubic) { t -= 1f; return t * t * t + 1f; }
		if (easeType == EaseType.easeOutBack) { const float s = 1.70158f; t -= 1f; return t * t * ((s + 1f) * t + s) + 1f; }
		return t;
	}

	/// <summary>Calls key's delegate, if any.</summary>
	void CallBack (string key, object arg) {
		Delegate d = args[key] as Delegate;
		if (d != null)
			d.DynamicInvoke(arg);
	}
}
