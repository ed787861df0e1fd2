// Stand-in for the inside of the Unity engine's player loop: the scene's object list, the life cycle calls
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), Instantiate's deep copy, Destroy at the end of the
// frame, coroutines, Invoke and SendMessage. Host.cs drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		const float Epsilon = 1e-4f;

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<GameObject> pending = new List<GameObject>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		internal static int frame;

		internal static void Reset()
		{
			scene.Clear(); pending.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
			building = 0; frame = 0;
		}

		internal static void Register(GameObject g)
		{
			scene.Add(g);
			if (building > 0) pending.Add(g);
		}

		internal static IEnumerable<GameObject> SceneObjects() => scene.Where(g => !g.destroyed && !g.isPrefab).ToList();

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (var child in root.transform.children.ToList())
				foreach (var g in Tree(child.gameObject)) yield return g;
		}

		internal static HashSet<GameObject> LiveTree(GameObject root) => new HashSet<GameObject>(Tree(root).Where(g => g.Live));

		internal static void MarkPrefab(GameObject root, bool prefab)
		{
			foreach (var g in Tree(root)) g.isPrefab = prefab;
		}

		// Objects made while building (a scene being loaded, a clone being made) wake together at the end.
		internal static void BeginBuild() => building++;
		internal static void EndBuild()
		{
			if (--building > 0) return;
			var woken = pending.ToList();
			pending.Clear();
			foreach (var g in woken)
				if (g.Live) Activate(g);
		}

		internal static void ActivationChanged(GameObject root, HashSet<GameObject> before)
		{
			if (building > 0) return;
			foreach (var g in Tree(root).ToList())
			{
				bool live = g.Live;
				if (before.Contains(g) && !live) Deactivate(g);
				else if (!before.Contains(g) && live) Activate(g);
			}
		}

		static void Activate(GameObject g)
		{
			foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.destroyed || !g.Live) continue;
				if (!mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake");
				}
				if (mb.enabled && g.Live && !mb.destroyed) Call(mb, "OnEnable");
			}
		}

		static void Deactivate(GameObject g)
		{
			foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
			{
				StopCoroutines(c => c.owner == mb);
				if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (building > 0 || !(c is MonoBehaviour mb) || !c.gameObject.Live) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (building > 0 || !mb.awoken || !mb.gameObject.Live) return;
			Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static bool Has(MonoBehaviour mb, string name) => Method(mb.GetType(), name) != null;

		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			var m = Method(mb.GetType(), name);
			if (m != null) Invoke(mb, m, arg);
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0]) };
			try
			{
				if (m.Invoke(mb, args) is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		static object Convert(object arg, ParameterInfo p)
		{
			if (arg == null) return p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
			if (p.ParameterType.IsInstanceOfType(arg)) return arg;
			return System.Convert.ChangeType(arg, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static bool Send(GameObject g, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
			{
				var m = Method(mb.GetType(), name);
				if (m == null || mb.destroyed) continue;
				received = true;
				Invoke(mb, m, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}

		// The life cycle of one frame, called by the Host.
		static List<MonoBehaviour> LiveBehaviours() =>
			SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).ToList();

		static void CallEach(List<MonoBehaviour> list, string name)
		{
			foreach (var mb in list)
				if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.Live) Call(mb, name);
		}

		/// <summary>
		/// FixedUpdate runs exactly once per frame, followed by one physics step of that frame's
		/// deltaTime, unlike Unity, which runs FixedUpdate and physics at a fixed timestep, zero or
		/// more times per rendered frame.
		/// </summary>
		internal static void Frame()
		{
			frame++;
			Time.Advance();
			foreach (var mb in LiveBehaviours())
				if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.Live)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			if (Time.timeScale > 0)
			{
				CallEach(LiveBehaviours(), "FixedUpdate");
				Physics2D.Step(Time.deltaTime);
			}
			CallEach(LiveBehaviours(), "Update");
			RunInvokes();
			RunCoroutines();
			CallEach(LiveBehaviours(), "LateUpdate");
			RunDestroys();
			SceneManagement.SceneManager.LoadPending();
		}

		// Coroutines and Invoke.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.Where(which).ToList())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static void Advance(Coroutine c)
		{
			c.resumeFrame = frame;
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					moved = false;
					c.stack.Clear();
				}
				if (c.done) return;
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0)
					{
						c.done = true;
						coroutines.Remove(c);
					}
					continue;
				}
				switch (top.Current)
				{
					case IEnumerator inner: c.stack.Push(inner); continue;
					case WaitForSeconds w: c.resumeAt = Time.time + w.seconds; return;
					case Coroutine other: c.waitingFor = other; return;
					default: c.resumeAt = Time.time; return;
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (var c in coroutines.ToList())
			{
				if (c.done || c.resumeFrame == frame || c.resumeAt > Time.time + Epsilon) continue;
				if (c.waitingFor != null && !c.waitingFor.done) continue;
				c.waitingFor = null;
				if (c.owner.destroyed) StopCoroutines(x => x == c);
				else Advance(c);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));

		internal static void CancelInvoke(MonoBehaviour owner, string method) =>
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.at <= Time.time + Epsilon).ToList())
			{
				if (!invokes.Remove(i) || i.owner.destroyed) continue;
				if (Has(i.owner, i.method)) Call(i.owner, i.method);
				else Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// Destroy.
		internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

		static void RunDestroys()
		{
			foreach (var d in destroyQueue.Where(d => d.at <= Time.time + Epsilon).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				var objects = Tree(g).ToList();
				foreach (var o in objects)
					foreach (var mb in o.components.OfType<MonoBehaviour>().ToList())
						if (mb.awoken && mb.enabled && o.Live && !mb.destroyed) Call(mb, "OnDisable");
				foreach (var o in objects)
					foreach (var mb in o.components.OfType<MonoBehaviour>().ToList())
						if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
				g.transform.parentTransform?.children.Remove(g.transform);
				foreach (var o in objects)
				{
					foreach (var c in o.components) Forget(c);
					o.destroyed = true;
					scene.Remove(o);
				}
			}
			else if (obj is Component c)
			{
				// A Transform passed here is removed like any other component, unlike Unity, which
				// refuses to destroy a Transform and logs an error instead.
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && c.gameObject.Live) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				Forget(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(x => x.owner == mb);
				CancelInvoke(mb, null);
			}
		}

		internal static void UnloadScene()
		{
			foreach (var g in SceneObjects().Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
			destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
		}

		// Instantiate: copies the hierarchy and the fields Unity serializes, pointing references inside it at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original is GameObject go ? go : ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			BeginBuild();
			try
			{
				var root = CloneTree(source, map);
				root.name = source.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
				var t = root.transform;
				if (parent != null) t.SetParent(parent, position.HasValue);
				if (position.HasValue) t.position = position.Value;
				if (rotation.HasValue) t.rotation = rotation.Value;
				return (Object)map[original];
			}
			finally { EndBuild(); }
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
			copy.SetActiveQuietly(source.activeSelf);
			map[source] = copy;
			foreach (var c in source.components.Where(c => !c.destroyed))
				map[c] = copy.AddInternal(c is Transform ? new Transform() : (Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in source.transform)
			{
				var childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (t.Assembly != engineAssembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (TryCopy(f.GetValue(from), f.FieldType, map, out var value)) f.SetValue(to, value);
				}
		}

		static bool TryCopy(object value, Type type, Dictionary<object, object> map, out object copy)
		{
			copy = value;
			if (value == null) return typeof(Object).IsAssignableFrom(type) || type.IsArray || type == typeof(string);
			if (value is Object o)
			{
				if (map.TryGetValue(o, out var mapped)) copy = mapped;
				return true;
			}
			if (value is string || type.IsPrimitive || type.IsEnum) return true;
			if (value is Array array)
			{
				var element = type.GetElementType();
				var result = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
					if (TryCopy(array.GetValue(i), element, map, out var item)) result.SetValue(item, i);
				copy = result;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var element = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value)
					list.Add(TryCopy(item, element, map, out var itemCopy) ? itemCopy : null);
				copy = list;
				return true;
			}
			if (type.IsValueType) return true;
			if (type.IsSerializable && type.Assembly != typeof(object).Assembly)
			{
				copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return true;
			}
			return false;
		}
	}
}
