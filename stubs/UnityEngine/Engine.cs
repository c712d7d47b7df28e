// Stand-in for the Unity engine (UnityEngine): the player loop. A host registers scene builders,
// boots one scene, sets the input for a frame and runs frames. Messages are found by name, private
// methods too; an exception in one is logged and play goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame lasts exactly 0.02 seconds times Time.timeScale, so wait 1 runs 50 frames;
		/// in Unity frame time follows the real clock, and only the fixed step defaults to 0.02.
		/// </summary>
		public const float FrameTime = 0.02f;
		public static TextWriter Output = Console.Out;
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested;

		internal static string pendingLevel;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		static int frame;
		static double fixedTime;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double time;
			public float rate;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// What a player does when it starts: reads PlayerPrefs, loads the first scene and shows its
		// first frame.
		public static void Boot(string firstScene)
		{
			Time.now = 0;
			Time.timeScale = 1f;
			QuitRequested = false;
			PlayerPrefs.Load();
			Load(firstScene);
			RunFrame();
		}

		// Input for the next frame only.
		public static void PressKey(KeyCode key) { Input.key = key; }
		public static void MoveMouse(float dx, float dy, bool buttonHeld)
		{
			Input.mouseX = dx;
			Input.mouseY = dy;
			Input.mouseHeld = buttonHeld;
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
		}

		public static void RunFrame()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.now += Time.deltaTime;
			RunStarts();
			for (fixedTime += Time.deltaTime; fixedTime >= FrameTime - 1e-6; fixedTime -= FrameTime) {
				Broadcast("FixedUpdate");
				foreach (Rigidbody body in All<Rigidbody>()) body.Step(FrameTime);
			}
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate");
			UpdateVisibility();
			RunDestroys();
			Input.key = KeyCode.None;
			MoveMouse(0, 0, false);
			if (pendingLevel != null) Load(pendingLevel);
		}

		// The live components of a type: not destroyed, on an active object.
		public static IEnumerable<T> All<T>() where T : Component
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is T && !c.destroyed) yield return (T)c;
		}

		internal static IEnumerable<Collider> Colliders()
		{
			foreach (Collider c in colliders)
				if (c.gameObject.activeInHierarchy) yield return c;
		}

		static void Load(string name)
		{
			pendingLevel = null;
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Report(new ArgumentException("Level '" + name + "' couldn't be loaded"));
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			Application.loadedLevelName = name;
			building = true;
			try { build(); } finally { building = false; }
			foreach (GameObject g in objects.ToArray()) WakeObject(g);
		}

		internal static void Register(GameObject g) { objects.Add(g); }

		internal static void ComponentAdded(Component c)
		{
			if (c is Collider) colliders.Add((Collider)c);
			if (!building && c is MonoBehaviour && c.gameObject.activeInHierarchy) Wake((MonoBehaviour)c);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy) {
				b.onEnableCalled = true;
				Call(b, "OnEnable");
			}
		}

		static void WakeObject(GameObject g)
		{
			if (!g.destroyed && g.activeInHierarchy)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour) Wake((MonoBehaviour)c);
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			for (int i = 0; i < g.transform.childCount; i++)
				foreach (GameObject child in Tree(g.transform.GetChild(i).gameObject)) yield return child;
		}

		static void Disable(MonoBehaviour b)
		{
			if (!b.onEnableCalled) return;
			b.onEnableCalled = false;
			Call(b, "OnDisable");
		}

		internal static void ActiveChanged(GameObject g, bool wasActive)
		{
			if (building || g.activeInHierarchy == wasActive) return;
			foreach (GameObject o in Tree(g).ToList()) {
				if (g.activeInHierarchy) {
					WakeObject(o);
					continue;
				}
				foreach (Component c in o.components.ToArray())
					if (c is MonoBehaviour) {
						Disable((MonoBehaviour)c);
						coroutines.RemoveAll(r => r.owner == c);
					}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (building || m == null || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(m);
			else Disable(m);
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				if (!b.started && Live(b)) {
					b.started = true;
					Call(b, "Start");
				}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				if (b.started && Live(b)) Call(b, message);
		}

		internal static void Call(MonoBehaviour b, string methodName)
		{
			Type type = b.GetType();
			string key = type.FullName + "." + methodName;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				for (Type t = type; method == null && t != null; t = t.BaseType)
					method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = method;
			}
			if (method == null) return;
			try {
				object result = method.Invoke(b, null);
				// Any message that returns an IEnumerator starts a coroutine here, Update
				// included, while Unity runs only some messages such as Start as coroutines.
				if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
		}

		static void Report(Exception e)
		{
			string line = e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? string.Empty).Split('\n')[0].Trim();
			Errors.Add(line);
			Output.WriteLine("error: " + line);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.now + delay, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray()) {
				if (!invokes.Contains(i) || Time.now < i.time - 1e-4) continue;
				if (i.rate > 0) i.time += i.rate;
				else invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
		}

		// The coroutine runs to its first yield at once, as in Unity.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Advance(c)) coroutines.Add(c);
			return c;
		}

		static bool Advance(Coroutine c)
		{
			try {
				if (!c.routine.MoveNext()) return false;
			} catch (Exception e) {
				Report(e);
				return false;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			// Only WaitForSeconds delays; any other yielded value, a nested coroutine included,
			// resumes on the next frame, where Unity would wait for that coroutine to finish.
			c.resumeTime = Time.time + (wait == null ? 0 : wait.seconds);
			c.resumeFrame = frame + 1;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!coroutines.Contains(c) || frame < c.resumeFrame || Time.now < c.resumeTime - 1e-4) continue;
				if (!Advance(c)) coroutines.Remove(c);
			}
		}

		// A renderer that stops being visible to the main camera tells its object.
		static void UpdateVisibility()
		{
			Camera main = Camera.main;
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components.ToArray()) {
					Renderer r = c as Renderer;
					if (r == null || r.destroyed) continue;
					bool visible = main != null && r.enabled && g.activeInHierarchy && main.Sees(r.transform.position);
					// Only OnBecameInvisible is sent; OnBecameVisible, which Unity also sends, is
					// not.
					if (r.visible && !visible && g.activeInHierarchy) {
						r.visible = false;
						g.SendMessage("OnBecameInvisible");
					}
					r.visible = visible;
				}
		}

		internal static void ScheduleDestroy(Object o, float delay)
		{
			doomed.Add(new KeyValuePair<Object, double>(o, Time.now + delay));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> d in doomed.ToArray())
				if (Time.now >= d.Value - 1e-4) {
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			Component component = o as Component;
			if (component != null && !(component is Transform)) {
				DestroyComponent(component);
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject g = component != null ? component.gameObject : (GameObject)o;
			foreach (GameObject part in Tree(g).ToList()) {
				foreach (Component c in part.components.ToArray()) DestroyComponent(c);
				part.destroyed = true;
				objects.Remove(part);
			}
			if (g.transform.parent != null && !g.transform.parent.destroyed) g.transform.parent = null;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) {
				Disable(b);
				if (b.awoken) Call(b, "OnDestroy");
				coroutines.RemoveAll(r => r.owner == b);
				invokes.RemoveAll(i => i.owner == b);
			}
			if (c is Collider) colliders.Remove((Collider)c);
			c.destroyed = true;
		}

		// A clone of the object with its children and components; references inside the original
		// point at the matching parts of the clone.
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.position = source.transform.position;
			root.transform.rotation = source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
					((Component)pair.Key).CopyTo((Component)pair.Value);
				}
			building = wasBuilding;
			if (!building) foreach (GameObject g in Tree(root).ToList()) WakeObject(g);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			g.SetActive(source.activeSelf);
			map[source] = g;
			map[source.transform] = g.transform;
			if (parent != null) g.transform.parent = parent.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) {
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.go = g;
					g.components.Add(copy);
					ComponentAdded(copy);
					map[c] = copy;
				}
			for (int i = 0; i < source.transform.childCount; i++)
				CloneTree(source.transform.GetChild(i).gameObject, g, map);
			return g;
		}

		// Public and [SerializeField] fields are copied, as Unity serializes them.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						f.SetValue(to, MapValue(f.GetValue(from), map));
		}

		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
			Array array = value as Array;
			// Only arrays are copied element by element; a List or other serializable class in a
			// field stays shared with the original, whereas Unity's serialization gives the clone
			// its own copy.
			if (array == null) return value;
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
			return copy;
		}
	}
}
