// Stand-in for the tween library: a component on the target that moves or turns it over time, then reports back.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	/// <summary>
	/// The real library has many more ease curves; only these three exist here.
	/// </summary>
	public enum EaseType {
		linear,
		easeOutBack,
		easeOutBounce
	}

	enum Kind { MoveTo, MoveBy, RotateTo }

	Kind kind;
	float? x, y, z;
	float time, delay;
	EaseType easeType;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;
	bool ignoreTimeScale;

	float elapsed;
	bool started, done;
	Vector3 from, to;

	// Keys are compared without case: the game writes both "easetype" and "easeType".
	public static Hashtable Hash(params object[] args) {
		var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		Launch(target, Kind.MoveTo, Hash("x", position.x, "y", position.y, "z", position.z, "time", time));
	}

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }

	public static void RotateTo(GameObject target, Vector3 rotation, float time) {
		Launch(target, Kind.RotateTo, Hash("x", rotation.x, "y", rotation.y, "z", rotation.z, "time", time));
	}

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		bool rotate = kind == Kind.RotateTo;
		// A running tween of the same kind (moves together, turns) on the target is replaced: its component takes the new settings.
		iTween tween = null;
		foreach (iTween t in target.GetComponents<iTween>())
			if (t && !t.done && (t.kind == Kind.RotateTo) == rotate) {
				tween = t;
				break;
			}
		if (tween == null)
			tween = target.AddComponent<iTween>();
		tween.kind = kind;
		// Only these keys are read; other iTween arguments such as speed, islocal or looptype are
		// ignored here, unlike the library, which acts on them.
		tween.x = Number(args, "x");
		tween.y = Number(args, "y");
		tween.z = Number(args, "z");
		tween.time = Number(args, "time") ?? 1f;
		tween.delay = Number(args, "delay") ?? 0f;
		// A missing ease type gives linear here, unlike iTween, whose default ease is easeOutExpo.
		tween.easeType = args["easetype"] is EaseType e ? e : EaseType.linear;
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject;
		tween.onCompleteParams = args["oncompleteparams"];
		tween.ignoreTimeScale = args["ignoretimescale"] is bool b && b;
		tween.elapsed = 0f;
		tween.started = false;
	}

	static float? Number(Hashtable args, string key) {
		object v = args[key];
		if (v == null)
			return null;
		return Convert.ToSingle(v);
	}

	void Update() {
		if (done)
			return;
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!started) {
			started = true;
			Begin();
		}
		float t = time > 0f ? (elapsed - delay) / time : 1f;
		if (t < 1f) {
			Apply(Ease(t));
			return;
		}
		if (kind == Kind.RotateTo)
			transform.eulerAngles = to;
		else
			transform.position = to;
		done = true;
		if (!string.IsNullOrEmpty(onComplete)) {
			GameObject receiver = onCompleteTarget != null ? onCompleteTarget : gameObject;
			receiver.SendMessage(onComplete, onCompleteParams);
		}
		Destroy(this);
	}

	// Takes the start value when the delay has passed and works out the end value.
	void Begin() {
		if (kind == Kind.RotateTo) {
			from = transform.eulerAngles;
			to = new Vector3(x ?? from.x, y ?? from.y, z ?? from.z);
		} else {
			from = transform.position;
			if (kind == Kind.MoveBy)
				to = from + new Vector3(x ?? 0f, y ?? 0f, z ?? 0f);
			else
				to = new Vector3(x ?? from.x, y ?? from.y, z ?? from.z);
		}
	}

	void Apply(float p) {
		if (kind == Kind.RotateTo) {
			Vector3 turn = new Vector3(Shortest(from.x, to.x), Shortest(from.y, to.y), Shortest(from.z, to.z));
			transform.eulerAngles = from + turn * p;
		} else {
			transform.position = from + (to - from) * p;
		}
	}

	// The signed turn from a to b the short way round, in -180..180.
	static float Shortest(float a, float b) {
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	float Ease(float t) {
		switch (easeType) {
			case EaseType.easeOutBack: {
				const float s = 1.70158f;
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			}
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f)
					return 7.5625f * t * t;
				if (t < 2f / 2.75f) {
					t -= 1.5f / 2.75f;
					return 7.5625f * t * t + 0.75f;
				}
				if (t < 2.5f / 2.75f) {
					t -= 2.25f / 2.75f;
					return 7.5625f * t * t + 0.9375f;
				}
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default:
				return t;
		}
	}
}
