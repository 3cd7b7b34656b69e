// Stand-in for the engine's player loop: its messages, invokes, coroutines, cloning and scenes, with the host's
// side (EngineHost) that the start program and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static int pendingScene = -1;
		internal static int pendingFrame;
		internal static bool quitRequested;

		/// <summary>True once the game asked to quit (Application.Quit).</summary>
		public static bool QuitRequested { get { return quitRequested; } }
		/// <summary>Exceptions that escaped the game's messages, as the engine logs them.</summary>
		public static int Exceptions { get; internal set; }
		public static int ActiveScene { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return Engine.objects.ToArray(); } }

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }
		public static void Later(Action action) { Engine.later.Add(action); }

		public static void LoadScene(int index)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keep) Engine.Destroy(go);
			ActiveScene = index;
			scenes[index]();
		}

		public static void PressKey(KeyCode key) { Input.keyDown = key; }
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
		public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0, -1); }

		public static void Pause(bool paused)
		{
			foreach (Behaviour b in Engine.Live()) Engine.Send(b, "OnApplicationPause", paused);
		}

		/// <summary>Runs one frame of the given length.</summary>
		public static void Step(float seconds)
		{
			Engine.frame++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Action[] due = Engine.later.ToArray();
			Engine.later.Clear();
			foreach (Action a in due) Engine.Guard("a service answer", a);
			for (int i = 0; i < Engine.woke.Count; i++)
			{
				Behaviour b = Engine.woke[i];
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy && Engine.started.Add(b)) Engine.Send(b, "Start");
			}
			// FixedUpdate and the physics step run once per frame with the whole scaled frame
			// time, and not at all while the time scale is zero. Unity instead runs them in steps
			// of Time.fixedDeltaTime, zero or several times a frame.
			if (Time.deltaTime > 0)
			{
				Engine.Broadcast("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			Engine.Broadcast("Update");
			Engine.RunInvokes();
			Engine.RunCoroutines();
			Input.keyDown = KeyCode.None;
			Input.touches = new Touch[0];
			if (pendingScene >= 0 && Engine.frame >= pendingFrame)
			{
				int index = pendingScene;
				pendingScene = -1;
				LoadScene(index);
			}
		}

		/// <summary>Ends the run as the engine does at shutdown: every live behaviour gets OnDisable.</summary>
		public static void Quit()
		{
			// Only OnDisable is sent here. Unity at shutdown also sends OnApplicationQuit before
			// it and OnDestroy after it.
			foreach (Behaviour b in Engine.Live()) Engine.Send(b, "OnDisable");
			foreach (GameObject go in Engine.objects.ToArray()) Engine.MarkDestroyed(go);
			Engine.objects.Clear();
		}

		/// <summary>Forgets every object and timer and starts the clock, the random numbers and the saved preferences afresh.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects.ToArray()) Engine.MarkDestroyed(go);
			Engine.objects.Clear();
			Engine.woke.Clear();
			Engine.started.Clear();
			Engine.invokes.Clear();
			Engine.routines.Clear();
			Engine.later.Clear();
			Physics.contacts.Clear();
			pendingScene = -1;
			quitRequested = false;
			Exceptions = 0;
			Time.time = 0;
			Time.timeScale = 1;
			Input.acceleration = new Vector3(0, 0, -1);
			Random.InitState(1);
			PlayerPrefs.Reload();
		}
	}

	public sealed class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	internal static class Engine
	{
		internal class Pending { public MonoBehaviour owner; public string method; public float due; public float rate; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float until; public WWW www; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> woke = new List<Behaviour>();
		internal static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Action> later = new List<Action>();
		internal static int frame;
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal static IEnumerable<Behaviour> Live()
		{
			foreach (Behaviour b in woke.ToArray())
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) yield return b;
		}

		internal static void Guard(string what, Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				EngineHost.Exceptions++;
				Console.WriteLine("Exception in " + what + ": " + e);
			}
		}

		// Messages are found by name on the most derived type first, private ones too.
		static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (methods.TryGetValue((type, name), out found)) return found;
			found = new MethodInfo[2];
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.GetParameters().Length;
					if (m.Name == name && count < 2 && found[count] == null) found[count] = m;
				}
			methods[(type, name)] = found;
			return found;
		}

		internal static void Send(Behaviour b, string name, params object[] args)
		{
			MethodInfo[] found = Find(b.GetType(), name);
			MethodInfo m = found[args.Length] ?? found[0];
			if (m == null) return;
			object[] pass = m.GetParameters().Length == 0 ? null : args;
			Guard(name + " of " + b.GetType().Name, () => m.Invoke(b, pass));
		}

		internal static void Broadcast(string name)
		{
			foreach (Behaviour b in woke.ToArray())
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy && started.Contains(b)) Send(b, name);
		}

		internal static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				if (!(c is Behaviour)) return;
				woke.Add((Behaviour)c);
				Send((Behaviour)c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static void ActivityChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (go.destroyed) return;
				if (active) Wake(c);
				else if (c.awoken && c is Behaviour b && b.enabled && !b.destroyed) Send(b, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.selfActive) ActivityChanged(child.gameObject, active);
		}

		internal static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		static void Forget(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Forget(child.gameObject);
		}

		/// <summary>
		/// Destruction takes effect at once and no OnDestroy is ever sent. Unity's Object.Destroy
		/// waits until the end of the current frame and then sends OnDestroy.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) ActivityChanged(go, false);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				MarkDestroyed(go);
				Forget(go);
				return;
			}
			// A Transform is removed here like any other component, whereas Unity refuses to
			// destroy a Transform and logs an error.
			Component c = (Component)obj;
			if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Pending { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		internal static void RunInvokes()
		{
			foreach (Pending p in invokes.ToArray())
			{
				if (p.owner.destroyed) { invokes.Remove(p); continue; }
				if (Time.time < p.due || !invokes.Contains(p)) continue;
				if (p.rate < 0) invokes.Remove(p);
				else p.due += Math.Max(p.rate, 0.0001f);
				Send(p.owner, p.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Advance(r)) routines.Add(r);
			return new Coroutine();
		}

		static bool Advance(Routine r)
		{
			bool more = false;
			Guard("a coroutine of " + r.owner.GetType().Name, () => more = r.body.MoveNext());
			if (!more) return false;
			r.frame = frame;
			r.www = r.body.Current as WWW;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.until = wait == null ? 0 : Time.time + wait.seconds;
			return true;
		}

		internal static void RunCoroutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.frame == frame || (r.www != null && !r.www.isDone) || Time.time < r.until) continue;
				if (!Advance(r)) routines.Remove(r);
			}
		}

		// Copies a game object (or a component's object) with its children and components: public and
		// [SerializeField] fields of the game's scripts and all fields of the engine's own components are copied,
		// and references into the copied hierarchy are pointed at the copies.
		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			if (copy.activeInHierarchy) ActivityChanged(copy, true);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			copy.selfActive = source.selfActive;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(copy.transform);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component added = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(added);
				map[c] = added;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) f.SetValue(target, Remap(f.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			// Lists and other reference fields that are not engine objects stay shared with the
			// original, and arrays are copied only shallowly. Unity's Instantiate copies
			// serialized lists and serializable classes by value.
			if (!(value is Array array)) return value;
			Array copy = (Array)array.Clone();
			if (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}
	}
}
