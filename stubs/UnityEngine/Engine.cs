// Stand-in for the Unity engine's player loop: the live objects, the frame (Start, Update,
// coroutines, LateUpdate, invokes, destruction at the end of the frame), what deserialisation
// would give a new component, and calls by method name. The player (stubs/Player) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		class Invocation { public MonoBehaviour target; public string method; public float at, repeat; public bool done; }

		/// <summary>Called with the scene name when the game asks for a level (and the operation to
		/// complete, for an asynchronous load); the player builds it.</summary>
		public static Action<string, AsyncOperation> LoadLevelHandler;
		/// <summary>Set when the game calls Application.Quit.</summary>
		public static bool QuitRequested;
		/// <summary>How many levels of blank placeholders a new component's unset fields get.</summary>
		public static int PlaceholderDepth = 2;

		internal static void Register(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
		internal static void Unregister(GameObject g) { roots.Remove(g); }
		public static IEnumerable<GameObject> Roots() { return roots.Where(g => !g.destroyed).ToArray(); }
		public static IEnumerable<GameObject> AllObjects() { return Roots().SelectMany(r => r.SelfAndDescendants()).ToArray(); }

		/// <summary>Destroys every object not marked DontDestroyOnLoad (a scene change).</summary>
		public static void UnloadScene()
		{
			foreach (GameObject g in Roots()) if (!g.persistent) DestroyNow(g);
			Time.timeSinceLevelLoad = 0;
		}
		/// <summary>Destroys every object, persistent ones too, and forgets what was pending.</summary>
		public static void Reset()
		{
			foreach (GameObject g in Roots()) DestroyNow(g);
			coroutines.Clear(); destroyQueue.Clear(); invokes.Clear();
			QuitRequested = false;
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Frame(float dt)
		{
			Time.Advance(dt);
			var behaviours = AllObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && Live(b)) { b.started = true; CallByName(b, "Start", null, false, true); }
			foreach (MonoBehaviour b in behaviours) if (Live(b)) CallByName(b, "FixedUpdate", null, false);
			StepCoroutines(w => w is WaitForFixedUpdate);
			foreach (MonoBehaviour b in behaviours) if (Live(b) && b.started) CallByName(b, "Update", null, false);
			// the built-in navigation moves its agents after the scripts have set their destinations
			foreach (NavMeshAgent a in AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<NavMeshAgent>().ToList()) if (Live(a)) a.Update();
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.done || Time.time < inv.at) continue;
				if (inv.target == null) { inv.done = true; continue; }
				if (inv.repeat > 0) inv.at += inv.repeat; else inv.done = true;
				CallByName(inv.target, inv.method, null, false);
			}
			invokes.RemoveAll(i => i.done);
			StepCoroutines(w => !(w is WaitForEndOfFrame) && !(w is WaitForFixedUpdate));
			foreach (MonoBehaviour b in behaviours) if (Live(b) && b.started) CallByName(b, "LateUpdate", null, false);
			StepCoroutines(w => w is WaitForEndOfFrame);
			foreach (var d in destroyQueue.ToArray())
				if (Time.time >= d.at) { destroyQueue.Remove(d); DestroyNow(d.obj); }
		}
		static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject != null && b.gameObject.activeInHierarchy; }

		/// <summary>Sends a message to every live MonoBehaviour (OnApplicationPause, OnApplicationQuit...).</summary>
		public static void Broadcast(string method, object arg)
		{
			foreach (MonoBehaviour b in AllObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
				if (!b.destroyed) CallByName(b, method, arg, false);
		}

		internal static void QueueDestroy(Object o, float t) { destroyQueue.Add((o, Time.time + t)); }
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform c in g.transform.children.ToArray()) DestroyNow(c.gameObject);
				bool wasActive = g.activeInHierarchy;
				foreach (Component c in g.components.ToArray()) if (!(c is Transform)) DestroyComponent(c, wasActive);
				g.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				roots.Remove(g);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c) { DestroyComponent(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}
		static void DestroyComponent(Component c, bool active)
		{
			if (c is Behaviour b)
			{
				if (active) b.CallDisable();
				if (b.awoken) CallByName(b, "OnDestroy", null, false);
			}
			if (c is MonoBehaviour mb) { StopCoroutines(mb, null); CancelInvoke(mb, null); }
			c.destroyed = true;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			var co = new Coroutine { owner = owner, methodName = name, root = routine };
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			// as in Unity, a routine that ends before its first yield gives no handle
			return co.done ? null : co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner && (name == null || c.methodName == name)) c.stopped = true;
		}
		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner && (c.root == routine || c.stack.Contains(routine))) c.stopped = true;
		}
		static void StepCoroutines(Func<object, bool> phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.stopped || co.done || !phase(co.waitFor)) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.stopped = true; continue; }
				if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.stopped || c.done);
		}
		static bool Ready(Coroutine co)
		{
			switch (co.waitFor)
			{
				case WaitForSeconds w: return Time.time >= w.seconds;
				case Coroutine other: return other.done || other.stopped;
				case IAsyncWait a: return a.isDone;
				default: return true;
			}
		}
		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0 && !co.stopped)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds ws) y = new WaitForSeconds(Time.time + ws.seconds);
				co.waitFor = y;
				return;
			}
			co.done = true;
		}

		// ---- invokes
		internal static void AddInvoke(MonoBehaviour t, string m, float time, float repeat)
		{
			invokes.Add(new Invocation { target = t, method = m, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour t, string m)
		{
			foreach (Invocation i in invokes) if (i.target == (object)t && (m == null || i.method == m)) i.done = true;
		}
		internal static bool IsInvoking(MonoBehaviour t, string m)
		{
			return invokes.Any(i => !i.done && i.target == (object)t && (m == null || i.method == m));
		}

		// ---- calls by name
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public static MethodInfo FindMethod(Type t, string name, object arg)
		{
			for (; t != null; t = t.BaseType)
			{
				MethodInfo best = null;
				foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					var ps = m.GetParameters();
					if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
					if (ps.Length == 0) best = m;
				}
				if (best != null) return best;
			}
			return null;
		}
		/// <summary>Calls a method by name as Unity's messages do; true when there was one.</summary>
		public static bool CallByName(object target, string name, object arg, bool report, bool coroutineAllowed = true)
		{
			MethodInfo m = FindMethod(target.GetType(), name, arg);
			if (m == null) return false;
			object r;
			try { r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (r is IEnumerator e2 && target is MonoBehaviour mb && coroutineAllowed) StartCoroutine(mb, e2, name);
			return true;
		}

		public static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		// ---- what Unity's deserialisation gives a new component
		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly)) yield return f;
		}
		static bool IsList(Type t) { return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)); }
		internal static void Deserialize(Component c, int depth)
		{
			if (c is Transform) return;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (!Serialized(f) || f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(c, "");
				// Unity serializes no collection of collections: such a field stays null
				else if (ft.IsArray && ft.GetArrayRank() == 1) { if (!IsList(ft.GetElementType())) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); }
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (!IsList(ft.GetGenericArguments()[0])) f.SetValue(c, Activator.CreateInstance(ft)); }
				else if (depth < PlaceholderDepth && (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)))
				{
					var child = new GameObject(f.Name, false);
					child.transform.SetParent(c.transform, false);
					if (ft == typeof(GameObject)) f.SetValue(c, child);
					else if (ft == typeof(Transform)) f.SetValue(c, child.transform);
					else
					{
						Component pc = child.AddComponentInternal(ft, false);
						f.SetValue(c, pc);
						Deserialize(pc, depth + 1);
					}
				}
			}
		}
		internal static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Transform) return;
			if (src is Behaviour sb) ((Behaviour)dst).enabledField = sb.enabledField;
			// an Animation's clips are serialised with it, so a copy holds them too
			if (src is Animation sa) foreach (AnimationState s in sa) ((Animation)dst).AddClip(s.clip, s.name);
			foreach (FieldInfo f in Fields(src.GetType()))
				if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}
		// arrays and lists are copied; so are plain [Serializable] classes (NGUI's EventDelegate, the
		// game's data classes), as Unity's deserialisation copies them, to its depth limit of 7;
		// references to objects inside the copied tree point at their copies
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in l) copy.Add(CopyValue(o, map, depth + 1));
				return copy;
			}
			Type t = v?.GetType();
			if (depth < 7 && t != null && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(v is Object) && !(v is Delegate)
				&& t.Assembly != typeof(object).Assembly && !t.FullName.StartsWith("System.") && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(t);
				foreach (FieldInfo f in Fields(t))
					if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return Mapped(v, map);
		}
		static object Mapped(object v, Dictionary<object, object> map) { return v != null && map.TryGetValue(v, out object m) ? m : v; }
	}

	/// <summary>What a coroutine can wait on until it is done (WWW, AsyncOperation).</summary>
	public interface IAsyncWait { bool isDone { get; } }
}
