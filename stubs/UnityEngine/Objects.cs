// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, coroutines and the attributes the scripts carry. The frame loop that drives them is
// in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Identity and destroyed-state null checks, the object and component tree, and the coroutine
	/// and invoke entry points all pass their work to the static Engine, which holds the registered
	/// objects and runs the callbacks.
	/// </summary>
	public enum HideFlags { None = 0, HideAndDontSave = 61 }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		internal bool destroyed;
		public virtual string name { get; set; } = "";
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => id;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);
		public static void Destroy(Object o) => Engine.Destroy(o, 0);
		public static void Destroy(Object o, float t) => Engine.Destroy(o, t);
		public static void DestroyObject(Object o) => Engine.Destroy(o, 0);
		public static void DestroyObject(Object o, float t) => Engine.Destroy(o, t);
		public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type t) =>
			Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => t.IsInstanceOfType(c)).Cast<Object>().ToArray();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, selfActive = true;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.Register(this);
			foreach (var t in types) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			if (register) Engine.Register(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public bool isStatic { get; set; }

		public void SetActive(bool value)
		{
			if (value == selfActive) return;
			var before = Engine.Behaviours(this).Where(b => b.gameObject.activeInHierarchy).ToList();
			selfActive = value;
			if (value) Engine.Activated(this);
			else foreach (var b in before) Engine.Deactivated(b);
		}
		/// <summary>
		/// In this stub this sets only this object's own flag, while Unity's SetActiveRecursively
		/// also sets the flag on every child.
		/// </summary>
		public void SetActiveRecursively(bool value) => SetActive(value);
		public bool CompareTag(string t) => tag == t;

		public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
		public Component GetComponent(string typeName) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == typeName);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type t) => components.Where(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
		public Component GetComponentInChildren(Type t) => GetComponentsInChildren(t).FirstOrDefault();
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(transform, t, includeInactive, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		static void Collect(Transform tr, Type t, bool inactive, List<Component> list)
		{
			if (!inactive && !tr.gameObject.activeInHierarchy) return;
			list.AddRange(tr.gameObject.GetComponents(t));
			foreach (var ch in tr.children.ToList()) Collect(ch, t, inactive, list);
		}

		/// <summary>
		/// RequireComponent is ignored in this stub, so required components are never added, unlike
		/// Unity, which adds them along with the new one.
		/// </summary>
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			if (c is Collider && !(c is MeshCollider) && GetComponent<MeshFilter>() is MeshFilter mf && mf.sharedMesh != null && c is BoxCollider box)
			{
				var b = mf.sharedMesh.bounds; box.center = b.center; box.size = b.size;
			}
			if (c is MeshCollider mc && GetComponent<MeshFilter>() is MeshFilter f) mc.sharedMesh = f.sharedMesh;
			// A box added to a sprite fits the sprite, 0.2 deep, as Unity sizes it.
			if (c is BoxCollider sb && GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr.sprite != null)
			{
				var b = sr.sprite.bounds; sb.center = b.center; sb.size = new Vector3(b.size.x, b.size.y, 0.2f);
			}
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>
		/// The options argument is ignored here, so a message with no receiver gives no error,
		/// unlike Unity, which logs one under RequireReceiver.
		/// </summary>
		public void SendMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
		{
			foreach (var c in components.ToList()) Engine.Call(c, method, value == null ? null : new[] { value });
		}
		public void SendMessage(string method, SendMessageOptions o) => SendMessage(method, null, o);
		public void BroadcastMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
		{
			SendMessage(method, value, o);
			foreach (var ch in transform.children.ToList()) ch.gameObject.BroadcastMessage(method, value, o);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (var root in Engine.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
				{
					var t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		/// <summary>
		/// In this stub every primitive type gets a cube mesh and a BoxCollider, while Unity gives
		/// each type its own mesh and a matching collider, such as a SphereCollider for a sphere or
		/// a MeshCollider for a plane.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().sharedMesh = Mesh.Cube();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get => go; internal set => go = value; }
		public Transform transform => go.transform;
		public override string name { get => go?.name ?? ""; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public Component GetComponent(Type t) => go.GetComponent(t);
		public Component GetComponent(string t) => go.GetComponent(t);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component[] GetComponents(Type t) => go.GetComponents(t);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component GetComponentInChildren(Type t) => go.GetComponentInChildren(t);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public Component[] GetComponentsInChildren(Type t, bool inactive = false) => go.GetComponentsInChildren(t, inactive);
		public T[] GetComponentsInChildren<T>(bool inactive = false) => go.GetComponentsInChildren<T>(inactive);
		public void SendMessage(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => go.SendMessage(m, v, o);
		public void BroadcastMessage(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(m, v, o);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started, starting;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject != null && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string method) => StartCoroutine(method, null);
		public Coroutine StartCoroutine(string method, object value)
		{
			var r = Engine.Call(this, method, value == null ? null : new[] { value }) as IEnumerator;
			return r == null ? null : Engine.StartCoroutine(this, r, method);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public void StopCoroutine(string method) => Engine.StopCoroutines(this, c => c.method == method);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.routine == routine);
		public void StopCoroutine(Coroutine co) => Engine.StopCoroutines(this, c => c == co);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
		public void Invoke(string method, float time) => Engine.Invoke(this, method, time, -1);
		public void InvokeRepeating(string method, float time, float rate) => Engine.Invoke(this, method, time, rate);
		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public void CancelInvoke(string method) => Engine.CancelInvoke(this, method);
		public bool IsInvoking(string method) => Engine.IsInvoking(this, method);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal object wait;
		internal float resumeTime;
		internal int resumeFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// This stub drops min and max, while Unity's RangeAttribute keeps them as fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string t) { } }
}
