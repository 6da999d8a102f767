// Stand-in for the Unity engine's object model (UnityEngine.dll): objects, game objects, components
// and transforms with the behaviour the game relies on (see README.md). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model: a null or destroyed Object compares equal to null, and
	/// Destroy hands the object to Engine. Instantiate clones a whole GameObject tree, and
	/// FindObjectsOfType searches only objects whose hierarchy is active. Unlike Unity,
	/// GetInstanceID is the runtime hash code, which two live objects can share, so it is not a
	/// unique ID. Instantiate also tests for null only after the type checks, so a destroyed
	/// GameObject or Component is still cloned here, where Unity throws.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value ?? ""; } }
		public HideFlags hideFlags { get; set; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && destroyed); }
		public override int GetHashCode() { return GetInstanceID(); }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { if ((object)o != null) Engine.QueueDestroy(o, t); }
		public static void DestroyImmediate(Object o) { if ((object)o != null) Engine.DestroyNow(o); }
		/// <summary>
		/// allowAssets is ignored in this stub, while Unity refuses to destroy assets unless it is
		/// true.
		/// </summary>
		public static void DestroyImmediate(Object o, bool allowAssets) { DestroyImmediate(o); }
		public static void DestroyObject(Object o) { Destroy(o); }
		/// <summary>
		/// Passing a child object here marks its root as persistent, whereas Unity honours
		/// DontDestroyOnLoad only for root objects and warns about the rest.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return go.Clone(null);
			if (original is Component c) { GameObject copy = c.gameObject.Clone(null); return copy.GetComponent(c.GetType()); }
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			return original.ShallowCopy();
		}
		internal virtual Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type t)
		{
			if (typeof(GameObject).IsAssignableFrom(t))
				return Engine.AllObjects().Where(g => g.activeInHierarchy).ToArray();
			return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.Where(c => t.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)).ToArray();
		}
		public static Object[] FindSceneObjectsOfType(Type t) { return FindObjectsOfType(t); }
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, NotEditable = 8, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent, copied;
		bool _active = true;
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity reports an error for a tag
		/// that is not defined in its tag list.
		/// </summary>
		public string tag = "Untagged";
		int _layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] types) : this(name, true)
		{
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			AddComponentInternal(typeof(Transform), false);
			if (register) Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		/// <summary>
		/// No range check is made, while Unity rejects layers outside 0 to 31.
		/// </summary>
		public int layer { get { return _layer; } set { _layer = value; } }
		public bool activeSelf { get { return _active; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool isStatic { get; set; }
		public Scene scene { get { return new Scene(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			List<Behaviour> before = value ? null : ActiveBehaviours();
			bool wasActive = activeInHierarchy;
			_active = value;
			if (!wasActive && activeInHierarchy) Activate();
			else if (before != null) foreach (Behaviour b in before) if (!b.destroyed) b.CallDisable();
		}
		public void SetActiveRecursively(bool value)
		{
			SetActive(value);
			foreach (Transform c in transform.children.ToArray()) c.gameObject.SetActiveRecursively(value);
		}

		List<Behaviour> ActiveBehaviours()
		{
			var list = new List<Behaviour>();
			if (!activeInHierarchy) return list;
			foreach (GameObject g in SelfAndDescendants())
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (c is Behaviour b && b.enabled && b.awoken) list.Add(b);
			return list;
		}
		internal void Activate()
		{
			foreach (GameObject g in SelfAndDescendants().ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour b && !b.destroyed && g.activeInHierarchy) b.OnHierarchyActive();
			}
		}
		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform c in transform.children.ToArray())
				foreach (GameObject g in c.gameObject.SelfAndDescendants()) yield return g;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) { return AddComponentInternal(t, true); }
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			return t == null ? null : AddComponent(t);
		}
		internal Component AddComponentInternal(Type t, bool lifecycle)
		{
			if (t == typeof(Transform) && components.Count > 0) return transform;
			Component c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			foreach (RequireComponent rq in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { rq.m_Type0, rq.m_Type1 })
					if (need != null && GetComponent(need) == null && !need.IsAbstract) AddComponentInternal(need, lifecycle);
			if (lifecycle)
			{
				// a copy holds only what its original had: a component added to it at run time gets
				// nothing deserialised into its references (no placeholders)
				Engine.Deserialize(c, copied ? Engine.PlaceholderDepth : 0);
				if (c is Behaviour b && activeInHierarchy) b.OnHierarchyActive();
			}
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type t) { return components.Where(c => t.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public Component GetComponentInChildren(Type t) { return GetComponentsInChildren(t, false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			return SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.GetComponents(t)).ToArray();
		}
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		public bool CompareTag(string t) { return tag == t; }
		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) found |= Engine.CallByName(mb, method, value, true);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		/// <summary>
		/// options is ignored here: each object on the way up is sent DontRequireReceiver, so no
		/// error is ever logged, unlike Unity with RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = transform; t != null; t = t.parent) t.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
		/// <summary>
		/// options is ignored here as well: every active object in the tree gets
		/// DontRequireReceiver, so a missing receiver is never reported, unlike Unity.
		/// </summary>
		public void BroadcastMessage(string method, object value, SendMessageOptions options)
		{
			foreach (GameObject g in SelfAndDescendants().ToArray())
				if (g.activeInHierarchy) g.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject root in Engine.Roots())
			{
				if (!root.activeInHierarchy) continue;
				if (parts.Length == 1)
				{
					GameObject hit = root.SelfAndDescendants().FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy);
					if (hit != null) return hit;
				}
				else if (root.name == parts[0])
				{
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		internal GameObject Clone(Transform parent)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree(parent, map);
			foreach (var pair in map)
				if (pair.Key is Component src) Engine.CopyFields(src, (Component)pair.Value, map);
			copy.name = name + (parent == null ? "(Clone)" : "");
			if (copy.transform.parent == null) Engine.Register(copy);
			foreach (GameObject g in copy.SelfAndDescendants().ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) if (c is Behaviour b && g.activeInHierarchy) b.OnHierarchyActive();
			return copy;
		}
		GameObject CloneTree(Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(name, false) { tag = tag, _layer = _layer, _active = _active, copied = true };
			map[this] = g;
			map[transform] = g.transform;
			g.transform.CopyLocal(transform);
			if (parent != null) g.transform.SetParent(parent, false);
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = g;
				g.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children) child.gameObject.CloneTree(g.transform, map);
			return g;
		}
	}

	public struct Scene { public string name { get { return Application.loadedLevelName; } } }

	public class Component : Object
	{
		GameObject _go;
		public GameObject gameObject { get { return _go; } internal set { _go = value; } }
		public Transform transform { get { return _go?.transform; } }
		public override string name { get { return _go != null ? _go.name : base.name; } set { if (_go != null) _go.name = value; else base.name = value; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return _go.GetComponent(t); }
		public Component GetComponent(string t) { return _go.GetComponent(t); }
		public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
		public Component[] GetComponents(Type t) { return _go.GetComponents(t); }
		public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _go.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type t) { return _go.GetComponentInChildren(t); }
		public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type t) { return _go.GetComponentsInChildren(t); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return _go.GetComponentsInChildren(t, includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { _go.GetComponentsInChildren(includeInactive, result); }
		public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return _go.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return _go.GetComponentsInParent<T>(includeInactive); }
		public bool CompareTag(string t) { return _go.tag == t; }
		public void SendMessage(string method) { _go.SendMessage(method); }
		public void SendMessage(string method, object value) { _go.SendMessage(method, value); }
		public void SendMessage(string method, SendMessageOptions o) { _go.SendMessage(method, o); }
		public void SendMessage(string method, object value, SendMessageOptions o) { _go.SendMessage(method, value, o); }
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { _go.SendMessageUpwards(method, value, o); }
		public void BroadcastMessage(string method) { _go.BroadcastMessage(method); }
		public void BroadcastMessage(string method, object value) { _go.BroadcastMessage(method, value); }
		public void BroadcastMessage(string method, object value, SendMessageOptions o) { _go.BroadcastMessage(method, value, o); }
		public void BroadcastMessage(string method, SendMessageOptions o) { _go.BroadcastMessage(method, o); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool enabledField { get { return _enabled; } set { _enabled = value; } }
		internal bool awoken, started, enabledCalled;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!awoken || gameObject == null || !gameObject.activeInHierarchy) return;
				if (value) CallEnable(); else CallDisable();
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }

		internal void OnHierarchyActive()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.CallByName(this, "Awake", null, false);
				if (destroyed || !gameObject.activeInHierarchy) return;
			}
			if (_enabled) CallEnable();
		}
		internal void CallEnable()
		{
			if (enabledCalled) return;
			enabledCalled = true;
			Engine.CallByName(this, "OnEnable", null, false);
		}
		internal void CallDisable()
		{
			if (!enabledCalled) return;
			enabledCalled = false;
			Engine.CallByName(this, "OnDisable", null, false);
			if (this is MonoBehaviour mb) Engine.StopCoroutines(mb, null);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; }
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var args = m.GetParameters().Length == 0 ? null : new[] { value };
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator root;
		internal bool stopped, done;
		internal object waitFor;
	}
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Only two required types are held in this stub, while Unity also has a constructor that
		/// takes three.
		/// </summary>
		public Type m_Type0, m_Type1;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
	}
}
