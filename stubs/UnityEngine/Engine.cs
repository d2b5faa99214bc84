// Stand-in for Unity's player loop (UnityEngine): object registry, message dispatch by reflection,
// Awake/OnEnable/Start/Update/LateUpdate/OnGUI, coroutines, Invoke, mouse messages, culling messages
// (OnBecameVisible/OnBecameInvisible), Instantiate, Destroy at the end of the frame and LoadLevel.
// The host drives it with Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour b, string m, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object o, float at)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int loading;
		static string pendingLevel;
		static GameObject mouseObject, mouseGui;

		/// <summary>Builds a level's objects; given the requested name, returns the level's own name.</summary>
		public static Func<string, string> LevelBuilder;
		/// <summary>Everything logged with Debug.Log, for the host's verbose mode.</summary>
		public static Action<string> Log;

		/// <summary>Clears every object and all engine state (a fresh start, used by the host and tests).</summary>
		public static void Reset()
		{
			foreach (var g in Objects) g.destroyed = true;
			Objects.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
			pendingLevel = null; mouseObject = mouseGui = null; loading = 0;
			Time.Reset(); Input.Reset(); Application.Reset(); PlayerPrefs.Load();
		}

		public static IEnumerable<GameObject> AllObjects => Objects.ToList();

		internal static void Register(GameObject g) => Objects.Add(g);

		/// <summary>Objects built between BeginLoad and EndLoad get Awake at EndLoad, after their fields are set, as a scene load does.</summary>
		public static void BeginLoad() => loading++;
		public static void EndLoad()
		{
			if (--loading > 0) return;
			foreach (var g in Objects.ToList()) if (g.activeInHierarchy) Activated(g, false);
		}

		public static void LoadLevel(string name)
		{
			// Without a LevelBuilder the request is dropped with no message, while Unity logs an
			// error for a level that is not in the build.
			if (LevelBuilder == null) return;
			pendingLevel = name;
		}

		/// <summary>Loads a level now: the current level's objects go, except those kept by DontDestroyOnLoad.</summary>
		public static void LoadLevelNow(string name)
		{
			foreach (var g in Objects.ToList())
				if (!g.transform.root.gameObject.keep) DestroyNow(g);
			coroutines.RemoveAll(c => c.owner == null || c.owner.destroyed);
			BeginLoad();
			string level = LevelBuilder?.Invoke(name) ?? name;
			Application.loadedLevelName = level;
			// Here loadedLevel counts loads, so it is 0 after the first one. Unity gives the
			// level's index in the build settings instead.
			Application.loadedLevel++;
			EndLoad();
		}

		internal static IEnumerable<MonoBehaviour> Behaviours(GameObject g) => g.components.OfType<MonoBehaviour>().Where(b => !b.destroyed);

		internal static void Added(Component c)
		{
			if (loading > 0 || !(c is Behaviour b) || !c.gameObject.activeInHierarchy) return;
			Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed) Call(b, "OnEnable");
		}

		internal static void Activated(GameObject g) => Activated(g, true);
		static void Activated(GameObject g, bool enable)
		{
			if (loading > 0) return;
			foreach (var t in Hierarchy(g.transform).ToList())
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList())
				{
					if (!b.awoken) Wake(b);
					else if (enable && b.enabled) Call(b, "OnEnable");
				}
			}
		}

		internal static void Deactivated(MonoBehaviour b)
		{
			coroutines.RemoveAll(c => c.owner == b);
			if (b.enabled && b.awoken) Call(b, "OnDisable");
		}

		static IEnumerable<Transform> Hierarchy(Transform t)
		{
			yield return t;
			foreach (var c in t.children.ToList())
				foreach (var d in Hierarchy(c)) yield return d;
		}

		static MethodInfo Find(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var m)) return m;
			for (var k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(t, name)] = m;
		}

		/// <summary>Calls a message by name if the component has it (private ones too); returns its result.</summary>
		public static object Call(Component c, string name, object[] args = null)
		{
			var m = Find(c.GetType(), name);
			if (m == null) return null;
			var ps = m.GetParameters();
			object[] a = ps.Length == 0 ? null : ps.Select((p, i) => args != null && i < args.Length ? args[i] : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
			object r;
			// An exception thrown inside a message leaves Frame here and skips the rest of the
			// frame, whereas Unity logs it and goes on calling the other scripts.
			try { r = m.Invoke(c, a); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (r is IEnumerator e2 && c is MonoBehaviour mb && (name == "Start" || name == "OnMouseDown" || name == "OnMouseUp" || name == "Awake" || name == "OnMouseDrag"))
				StartCoroutine(mb, e2, name);
			return r;
		}

		static bool Live(Behaviour b) => !b.destroyed && b.gameObject != null && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;

		/// <summary>Runs one frame of dt seconds of game time.</summary>
		public static void Frame(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			RunStarts();
			MouseMessages();
			RunStarts();
			// FixedUpdate is never called here, so code in it never runs, while Unity calls it at
			// a fixed timestep before Update.
			foreach (var b in ActiveBehaviours()) if (Live(b) && b.enabled && b.started) Call(b, "Update");
			RunInvokes();
			RunCoroutines(false);
			RunStarts();
			foreach (var b in ActiveBehaviours()) if (Live(b) && b.enabled && b.started) Call(b, "LateUpdate");
			// Culling, as rendering does: scripts that listen hear when their renderer enters or leaves the view.
			foreach (var b in ActiveBehaviours()) if (Live(b) && b.started && (Find(b.GetType(), "OnBecameVisible") ?? Find(b.GetType(), "OnBecameInvisible")) != null)
				b.GetComponent<Renderer>()?.CheckVisible();
			// OnGUI runs once a frame here, whereas Unity calls it once for each GUI event, so at
			// least twice a frame.
			foreach (var b in ActiveBehaviours()) if (Live(b) && b.enabled && b.started) Call(b, "OnGUI");
			RunCoroutines(true);
			Destroyed();
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadLevelNow(l); }
		}

		static List<MonoBehaviour> ActiveBehaviours() =>
			Objects.Where(g => g.activeInHierarchy).SelectMany(Behaviours).ToList();

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var todo = ActiveBehaviours().Where(b => b.awoken && !b.started && b.enabled).ToList();
				if (todo.Count == 0) return;
				foreach (var b in todo)
				{
					if (b.started || !Live(b)) continue;
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		/// <summary>As Unity's SendMouseEvents: the topmost GUITexture hit and the nearest collider hit by a ray from
		/// Camera.main each get their own OnMouseDown/Drag/Up (both, when both are hit).</summary>
		static void MouseMessages()
		{
			// Only down, drag, up and up-as-button are sent here; Unity also sends OnMouseEnter,
			// OnMouseOver and OnMouseExit as the pointer moves over an object.
			if (Input.GetMouseButtonDown(0))
			{
				mouseGui = GUITexture.HitTop(Input.mousePosition)?.gameObject;
				mouseObject = RayHit();
				Send(mouseGui, "OnMouseDown");
				Send(mouseObject, "OnMouseDown");
			}
			else if (Input.GetMouseButton(0)) { Send(mouseGui, "OnMouseDrag"); Send(mouseObject, "OnMouseDrag"); }
			if (Input.GetMouseButtonUp(0))
			{
				var g = mouseGui; var o = mouseObject; mouseGui = mouseObject = null;
				Send(g, "OnMouseUp");
				if (g != null && g.activeInHierarchy && GUITexture.HitTop(Input.mousePosition)?.gameObject == g) Send(g, "OnMouseUpAsButton");
				Send(o, "OnMouseUp");
				if (o != null && o.activeInHierarchy && RayHit() == o) Send(o, "OnMouseUpAsButton");
			}
		}

		static GameObject RayHit() =>
			Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity, Physics.DefaultRaycastLayers)
				? hit.collider.gameObject : null;

		/// <summary>Unity sends mouse messages with SendMessage, which reaches disabled behaviours too.</summary>
		static void Send(GameObject g, string msg)
		{
			if (g == null || !g.activeInHierarchy) return;
			foreach (var b in Behaviours(g).ToList()) if (Live(b)) Call(b, msg);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (method == null)
			{
				string n = routine.GetType().Name;
				int a = n.IndexOf('<'), z = n.IndexOf('>');
				method = a >= 0 && z > a ? n.Substring(a + 1, z - a - 1) : n;
			}
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (c.done) return;
			if (!Live(c.owner)) { Finish(c); return; }
			bool more;
			// An exception from a coroutine stops it and leaves Frame here, while Unity logs it
			// and goes on with the frame.
			try { more = c.routine.MoveNext(); }
			catch { Finish(c); throw; }
			if (!more) { Finish(c); return; }
			object y = c.routine.Current;
			c.wait = y;
			if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
			else if (y is IEnumerator nested) c.wait = StartCoroutine(c.owner, nested, null);
			c.resumeFrame = Time.frameCount + 1;
		}

		static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			switch (c.wait)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= c.resumeTime - 1e-5f;
				case Coroutine inner: return !endOfFrame && inner.done;
				default: return !endOfFrame && Time.frameCount >= c.resumeFrame;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToList())
			{
				if (c.done) continue;
				if (!Live(c.owner)) { Finish(c); continue; }
				if (Ready(c, endOfFrame)) Step(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToList()) Finish(c);
		}

		// ---- Invoke ----
		internal static void Invoke(MonoBehaviour b, string m, float delay, float rate) => invokes.Add((b, m, Time.time + delay, rate));
		internal static void CancelInvoke(MonoBehaviour b, string m) => invokes.RemoveAll(i => i.b == b && (m == null || i.m == m));
		internal static bool IsInvoking(MonoBehaviour b, string m) => invokes.Any(i => i.b == b && i.m == m);
		static void RunInvokes()
		{
			foreach (var i in invokes.ToList())
			{
				if (i.b.destroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.at - 1e-5f || !Live(i.b)) continue;
				invokes.Remove(i);
				if (i.rate > 0) invokes.Add((i.b, i.m, i.at + i.rate, i.rate));
				Call(i.b, i.m);
			}
		}

		// ---- Destroy ----
		internal static void Destroy(Object o, float delay)
		{
			if (ReferenceEquals(o, null)) return;
			doomed.Add((o, Time.time + delay));
		}

		static void Destroyed()
		{
			foreach (var d in doomed.ToList())
			{
				if (Time.time < d.at - 1e-5f) continue;
				doomed.Remove(d);
				DestroyNow(d.o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			// Destroying a Transform is silently ignored here; Unity refuses too but logs an
			// error.
			if (o is Transform) return;
			if (o is GameObject g)
			{
				foreach (var c in g.transform.children.ToList()) DestroyNow(c.gameObject);
				foreach (var b in Behaviours(g).ToList()) EndBehaviour(b, g.activeInHierarchy);
				foreach (var c in g.components) c.destroyed = true;
				g.transform.parent?.children.Remove(g.transform);
				g.destroyed = true;
				Objects.Remove(g);
				if (mouseObject == g) mouseObject = null;
				if (mouseGui == g) mouseGui = null;
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b) EndBehaviour(b, c.gameObject.activeInHierarchy);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void EndBehaviour(MonoBehaviour b, bool active)
		{
			coroutines.RemoveAll(c => c.owner == b);
			invokes.RemoveAll(i => i.b == b);
			if (active && b.awoken)
			{
				if (b.enabled) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original is GameObject g) return CloneTree(g, pos, rot);
			if (original is Component c) return CloneTree(c.gameObject, pos, rot).GetComponent(c.GetType());
			if (original is ICloneable cl) return (Object)cl.Clone();
			// Only GameObjects, components and ICloneable objects can be copied here; Unity's
			// Instantiate copies any Object, such as a Material or a texture.
			throw new ArgumentException("Cannot instantiate " + original);
		}

		static GameObject CloneTree(GameObject src, Vector3? pos, Quaternion? rot)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CopyObject(src, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			if (pos.HasValue) copy.transform.position = pos.Value;
			if (rot.HasValue) copy.transform.rotation = rot.Value;
			if (loading == 0 && copy.activeInHierarchy) Activated(copy, false);
			return copy;
		}

		static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
			map[src] = g;
			var st = src.transform;
			var t = new Transform { gameObject = g, localPosition = st.localPosition, localRotation = st.localRotation, localScale = st.localScale };
			g.components.Add(t);
			map[st] = t;
			if (parent != null) { parent.children.Add(t); SetParentRaw(t, parent); }
			Register(g);
			foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				if (c is Behaviour sb) ((Behaviour)n).enabled = sb.enabled;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (var ch in st.children.ToList()) CopyObject(ch.gameObject, t, map);
			return g;
		}

		static readonly FieldInfo parentField = typeof(Transform).GetField("parentT", BindingFlags.Instance | BindingFlags.NonPublic);
		static void SetParentRaw(Transform t, Transform p) => parentField.SetValue(t, p);

		/// <summary>Copies the serialized fields (public or [SerializeField]); references into the copied tree point at the copies.</summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Transform) return;
			if (src is ICopyable cp) { cp.CopyTo(dst); return; }
			for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(src);
					// Arrays get a shallow copy, and any other reference value, such as a List or
					// a serializable class instance, stays shared with the source; Unity gives the
					// clone its own copy of serialized lists and classes.
					if (v is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out var mapped)) v = mapped;
					else if (v is System.Array arr && !(v is string)) v = arr.Clone();
					f.SetValue(dst, v);
				}
		}
	}

	/// <summary>Engine components whose state is not in fields copy themselves on Instantiate.</summary>
	internal interface ICopyable { void CopyTo(Component dst); }
}
