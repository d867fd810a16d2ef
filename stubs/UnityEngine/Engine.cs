// Stand-in for the Unity engine (UnityEngine): the player loop, scene loading by builders the host
// registers, prefabs, Resources, Instantiate and Destroy. Written for this project; time advances
// only by the frame steps the host asks for, so runs repeat exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> toAwake = new List<Component>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<Object>> resourceMakers = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int PrefabDepth;
		static int loadingDepth;

		/// <summary>Exceptions thrown by scripts; logged, and the frame goes on as in the engine.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static int FrameCount { get; private set; }

		class Invocation { public MonoBehaviour target; public string method; public float due; }
		class Routine { public MonoBehaviour owner; public IEnumerator body; public float resumeAt; }

		/// <summary>Forgets every object, scene, resource and timer: a fresh player for a test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); toAwake.Clear(); toDestroy.Clear(); scenes.Clear(); resourceMakers.Clear();
			resources.Clear(); pendingLoads.Clear(); invokes.Clear(); routines.Clear(); Exceptions.Clear();
			PrefabDepth = 0; loadingDepth = 0; FrameCount = 0;
			Time.Reset(); Input.Reset(); GUI.Reset(); Physics.Reset(); Debug.History.Clear();
			Application.loadedLevelName = "";
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Registers what Resources.Load(path) serves; built once, as a prefab, on first load.</summary>
		public static void RegisterResource(string path, Func<Object> make) { resourceMakers[path] = make; resources.Remove(path); }

		internal static Object LoadResource(string path)
		{
			if (resources.TryGetValue(path, out Object found) && found) return found;
			if (!resourceMakers.TryGetValue(path, out Func<Object> make)) return null;
			return resources[path] = Prefab(make);
		}

		/// <summary>Builds a prefab: objects made inside are kept out of the scene and not woken.</summary>
		public static T Prefab<T>(Func<T> build)
		{
			PrefabDepth++;
			try { return build(); }
			finally { PrefabDepth--; }
		}

		internal static void Register(GameObject go) { if (!go.isPrefab) objects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) yield return go;
		}

		/// <summary>Builds a scene now, as the engine loads one: objects first, then Awake on each.</summary>
		public static void LoadScene(string name, bool additive)
		{
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
			if (!additive)
			{
				foreach (GameObject go in SceneObjects())
					if (go.transform.parent == null && !go.keptOnLoad) destroyNow(go);
				Application.loadedLevelName = name;
			}
			Debug.Log("Loading scene " + name + (additive ? " (additive)" : ""));
			loadingDepth++;
			try { build(); }
			finally { loadingDepth--; }
			if (loadingDepth == 0) awakeQueued();
		}

		internal static void QueueLoad(string name, bool additive) { pendingLoads.Add(new KeyValuePair<string, bool>(name, additive)); }

		internal static void Added(Component c)
		{
			if (c.go.isPrefab) return;
			toAwake.Add(c);
			if (loadingDepth == 0) awakeQueued();
		}

		static void awakeQueued()
		{
			while (toAwake.Count > 0)
			{
				Component[] batch = toAwake.ToArray();
				toAwake.Clear();
				foreach (Component c in batch) wake(c);
			}
		}

		static void wake(Component c)
		{
			if (c.destroyed || !(c is MonoBehaviour mb) || mb.awoken || !c.go.activeInHierarchy) return;
			mb.awoken = true;
			Send(mb, "Awake");
			if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool was, bool subtree = true)
		{
			if (go.isPrefab) return;
			foreach (GameObject g in subtree ? go.transform.Subtree() : new List<GameObject> { go })
			{
				bool now = g.activeInHierarchy;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour mb)) continue;
					if (now && !mb.awoken) { if (loadingDepth == 0) wake(mb); else toAwake.Add(mb); }
					else if (now && !was && mb.enabled) Send(mb, "OnEnable");
					else if (!now && was && mb.enabled && mb.awoken) Send(mb, "OnDisable");
				}
			}
		}

		// ---- Instantiate and Destroy ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = copyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component from) copyFields(from, (Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (!copy.isPrefab)
			{
				foreach (GameObject go in copy.transform.Subtree())
					foreach (Component c in go.components) toAwake.Add(c);
				if (loadingDepth == 0) awakeQueued();
			}
			return (Object)map[original];
		}

		static GameObject copyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfFlag = source.activeSelfFlag };
			map[source] = copy;
			Transform t = copy.transform;
			map[source.transform] = t;
			if (parent != null) { parent.children.Add(t); t.parentTransform = parent; }
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			for (int i = 1; i < source.components.Count; i++)
			{
				Component from = source.components[i];
				if (from.destroyed) continue;
				Component to = (Component)Activator.CreateInstance(from.GetType(), true);
				to.go = copy;
				copy.components.Add(to);
				map[from] = to;
			}
			foreach (Transform child in source.transform.children) copyTree(child.gameObject, t, map);
			return copy;
		}

		static bool isStub(Type t) { return t.Assembly == typeof(Engine).Assembly; }

		static void copyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !serialized(f)) continue;
					f.SetValue(to, copyValue(f.GetValue(from), map));
				}
			}
		}

		static bool serialized(FieldInfo f)
		{
			// For classes in this assembly, every instance field except awoken and started is
			// copied, including private unmarked ones, whereas Unity's Instantiate carries over
			// only serialized fields.
			if (isStub(f.DeclaringType)) return f.Name != "awoken" && f.Name != "started";
			if (f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static object copyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(copyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(copyValue(item, map));
				return copy;
			}
			Type type = value.GetType();
			// Delegates are handed to the copy as the same reference here, while Unity does not
			// serialize plain delegate fields, so a clone there starts without them.
			if (type.IsValueType || !type.IsSerializable || type.IsSubclassOf(typeof(Delegate))) return value;
			object clone = Activator.CreateInstance(type, true);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized) f.SetValue(clone, copyValue(f.GetValue(value), map));
			return clone;
		}

		internal static void Destroy(Object obj, bool immediate)
		{
			if (!obj) return;
			if (immediate) destroyNow(obj);
			else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void destroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is Transform) { Debug.LogError("Destroying a Transform is not allowed"); return; }
			if (obj is Component c)
			{
				// Destroying a single behaviour sends only OnDestroy here, whereas Unity first
				// sends OnDisable when the behaviour was enabled on an active object.
				if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			GameObject go = (GameObject)obj;
			List<GameObject> tree = go.transform.Subtree();
			foreach (GameObject g in tree)
				foreach (Component comp in g.components.ToArray())
					if (comp is MonoBehaviour mb && mb.awoken && !mb.destroyed)
					{
						if (g.activeInHierarchy && mb.enabled) Send(mb, "OnDisable");
						Send(mb, "OnDestroy");
					}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component comp in g.components) comp.destroyed = true;
				objects.Remove(g);
			}
		}

		// ---- messages ----

		static MethodInfo find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && (m == null || candidate.GetParameters().Length < m.GetParameters().Length)) m = candidate;
			return methods[key] = m;
		}

		/// <summary>Calls a message method by name, as the engine does; exceptions are logged.</summary>
		public static object Send(Component target, string name, params object[] args)
		{
			MethodInfo m = find(target.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(target, m.GetParameters().Length == args.Length ? args : new object[0]);
			}
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		internal static object Call(Component target, string name) { return Send(target, name); }

		/// <summary>Sends a message to every live behaviour of a game object (used for trigger events).</summary>
		internal static void SendToObject(GameObject go, string name, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && live(mb)) Send(mb, name, args);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour target) { invokes.RemoveAll(i => i.target == target); }

		internal static Coroutine AddCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (advance(r)) routines.Add(r);
			return new Coroutine();
		}

		static bool advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Exceptions.Add(e);
				Console.Error.WriteLine("Exception in coroutine of " + r.owner.GetType().Name + ": " + e);
				return false;
			}
			// Only WaitForSeconds delays a routine here, and any other yielded value, including a
			// nested Coroutine or WaitForEndOfFrame, resumes it on the next Step; Unity instead
			// waits for the nested coroutine to finish or for the end of the frame.
			r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			return true;
		}

		static bool live(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy; }

		// ---- the frame ----

		static void each(string message)
		{
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && live(mb))
					{
						if (!mb.started) { mb.started = true; Send(mb, "Start"); if (!live(mb)) continue; }
						if (message != null) Send(mb, message);
					}
		}

		/// <summary>Runs one frame of dt seconds (before Time.timeScale).</summary>
		public static void Step(float dt = 1f / 30f)
		{
			FrameCount++;
			Time.Advance(dt);
			each(null);
			// FixedUpdate runs exactly once per Step and physics advances by the frame's
			// deltaTime, whereas Unity runs FixedUpdate zero or more times a frame on a fixed
			// timestep.
			each("FixedUpdate");
			Physics.Step(Time.deltaTime);
			each("Update");
			Animation.StepAll(Time.deltaTime);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.due > Time.time) continue;
				invokes.Remove(i);
				// A method name the target lacks is skipped silently here, whereas Unity logs an
				// error for an Invoke it cannot call.
				if (i.target) Send(i.target, i.method);
			}
			foreach (Routine r in routines.ToArray())
			{
				// A routine is dropped as soon as its owner is disabled, destroyed or inactive; in
				// Unity, setting enabled to false does not stop coroutines, and only deactivating
				// or destroying the object does.
				if (!live(r.owner)) { routines.Remove(r); continue; }
				if (r.resumeAt > Time.time) continue;
				if (!advance(r)) routines.Remove(r);
			}
			each("LateUpdate");
			GUI.BeginFrame();
			each("OnGUI");
			GUI.EndFrame();
			Input.EndFrame();
			foreach (Object o in toDestroy.ToArray()) destroyNow(o);
			toDestroy.Clear();
			while (pendingLoads.Count > 0)
			{
				KeyValuePair<string, bool> load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				LoadScene(load.Key, load.Value);
				AsyncOperation.Done(load.Key);
			}
		}

		/// <summary>Runs frames for the given seconds of time.</summary>
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
		}

		/// <summary>Runs frames until the condition holds or the seconds pass; says whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds = 30f, float dt = 1f / 30f)
		{
			for (float t = 0; t < seconds; t += dt)
			{
				if (condition()) return true;
				Step(dt);
			}
			return condition();
		}

		/// <summary>Every live scene object, for a host to print what the screen shows.</summary>
		public static List<GameObject> Objects()
		{
			return new List<GameObject>(SceneObjects());
		}
	}
}
