// Stand-in for the Unity engine (not the engine itself): the host's side — the frame loop, lifecycle
// messages, coroutines and Invoke, cloning and destroying, level loading and the asset registry that the
// host fills. Tests and the example drive the game through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Component> s_Components = new List<Component>();
		static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<Routine> s_Routines = new List<Routine>();
		static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, AssetBundle> s_Bundles = new Dictionary<string, AssetBundle>();
		internal static readonly Dictionary<string, Texture2D> s_Textures = new Dictionary<string, Texture2D>();
		static readonly List<Component> s_Deferred = new List<Component>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static int s_BuildDepth;
		internal static double s_Time, s_FixedTime;
		internal static int s_Frame;
		internal static bool s_InFixed;

		/// <summary>Clip names that AudioSources started, in order: what the speaker would have played.</summary>
		public static readonly List<string> PlayedSounds = new List<string>();
		/// <summary>URLs that Application.OpenURL was asked to open.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		/// <summary>Levels loaded through Application.LoadLevel, in order.</summary>
		public static readonly List<string> LoadedLevels = new List<string>();

		/// <summary>Destroys every object and forgets all state: a fresh process.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
			foreach (Object o in s_Resources.Values) o.m_Destroyed = true;
			s_Objects.Clear(); s_Components.Clear(); s_Destroys.Clear(); s_Routines.Clear(); s_Invokes.Clear();
			s_Scenes.Clear(); s_Resources.Clear(); s_Bundles.Clear(); s_Textures.Clear(); s_Deferred.Clear();
			PlayedSounds.Clear(); OpenedURLs.Clear(); LoadedLevels.Clear();
			s_BuildDepth = 0; s_Time = 0; s_FixedTime = 0; s_Frame = 0; s_InFixed = false;
			PlayerPrefs.DeleteAll();
			Input.mousePosition = Vector3.zero;
			Screen.width = 1024; Screen.height = 768;
			Application.systemLanguage = SystemLanguage.English;
			Application.loadedLevelName = "";
			global::FingerGestures.Reset();
			global::UICamera.Reset();
		}

		/// <summary>Runs the builder as a scene load does: every object it makes is awoken after it returns,
		/// so the fields it sets are there before Awake.</summary>
		public static void Build(Action builder)
		{
			s_BuildDepth++;
			try { builder(); }
			finally { s_BuildDepth--; }
			if (s_BuildDepth > 0) return;
			Component[] pending = s_Deferred.ToArray();
			s_Deferred.Clear();
			foreach (Component c in pending) Activated(c);
		}

		public static void RegisterScene(string levelName, Action builder) { s_Scenes[levelName] = builder; }
		/// <summary>Resources.Load gives this asset for the path; a GameObject becomes an asset (a prefab).</summary>
		public static void RegisterResource(string path, Object asset)
		{
			if (asset is GameObject) ((GameObject)asset).m_Asset = true;
			s_Resources[path] = asset;
		}
		public static void RegisterBundle(string bundleName, string assetName, Object asset)
		{
			if (asset is GameObject) ((GameObject)asset).m_Asset = true;
			AssetBundle b;
			if (!s_Bundles.TryGetValue(bundleName, out b)) s_Bundles[bundleName] = b = new AssetBundle { name = bundleName };
			b.m_Assets[assetName] = asset;
		}
		/// <summary>What a WWW for this URL gives: the ad server's images.</summary>
		public static void RegisterTexture(string url, Texture2D texture) { s_Textures[url] = texture; }
		/// <summary>A GameObject that is an asset: no messages, not found by Find, kept across loads.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Asset = true;
			return go;
		}

		public static void Run(float seconds) { RunFrames((int)Math.Ceiling(seconds / 0.02f - 1e-4)); }
		public static void RunFrames(int frames, float deltaTime = 0.02f)
		{
			for (int i = 0; i < frames; i++) Frame(deltaTime);
		}

		static void Frame(float dt)
		{
			s_Frame++;
			s_Time += dt;
			Time.deltaTime = dt;
			RunStarts();
			while (s_FixedTime + Time.fixedDeltaTime <= s_Time + 1e-6)
			{
				s_FixedTime += Time.fixedDeltaTime;
				s_InFixed = true;
				foreach (MonoBehaviour b in Running()) Call(b, "FixedUpdate", null);
				// Bodies move only by their own velocity, drag and spin; unlike Unity's 2D
				// physics, nothing applies gravity, collisions or joints, so gravityScale,
				// colliders and hinges have no effect on motion.
				foreach (Rigidbody2D body in s_Components.OfType<Rigidbody2D>().ToArray())
					if (Object.Alive(body) && body.gameObject.Live) body.Step(Time.fixedDeltaTime);
				Resume(r => r.m_WaitFixed);
				s_InFixed = false;
			}
			RunStarts();
			foreach (MonoBehaviour b in Running()) Call(b, "Update", null);
			Resume(r => !r.m_WaitFixed && r.m_Frame <= s_Frame && (r.m_Wait == null || r.m_Wait.IsDone()));
			foreach (PendingInvoke inv in s_Invokes.ToArray())
			{
				if (inv.m_Time > s_Time + 1e-6) continue;
				s_Invokes.Remove(inv);
				if (Object.Alive(inv.m_Owner)) Call(inv.m_Owner, inv.m_Method, null);
			}
			foreach (MonoBehaviour b in Running()) Call(b, "LateUpdate", null);
			foreach (KeyValuePair<Object, double> d in s_Destroys.ToArray())
			{
				if (d.Value > s_Time + 1e-6) continue;
				s_Destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		static MonoBehaviour[] Running()
		{
			return s_Components.OfType<MonoBehaviour>().Where(b => b.m_Started && b.m_Enabled && Object.Alive(b) && b.gameObject.Live).ToArray();
		}

		static void RunStarts()
		{
			for (;;)
			{
				MonoBehaviour b = s_Components.OfType<MonoBehaviour>().FirstOrDefault(m => !m.m_Started && m.m_Awoken && m.m_Enabled && Object.Alive(m) && m.gameObject.Live);
				if (b == null) return;
				b.m_Started = true;
				Call(b, "Start", null);
			}
		}

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return s_Objects.Where(g => !g.m_Destroyed && !g.IsAsset).ToArray(); }
		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.m_Children.Select(t => t.gameObject));
			return list;
		}

		internal static void Added(Component c)
		{
			s_Components.Add(c);
			if (s_BuildDepth > 0) s_Deferred.Add(c);
			else Activated(c);
		}

		/// <summary>Awake (once) and OnEnable when the component's object is live.</summary>
		internal static void Activated(Component c)
		{
			if (!Object.Alive(c) || !c.gameObject.Live) return;
			if (s_BuildDepth > 0) { if (!s_Deferred.Contains(c)) s_Deferred.Add(c); return; }
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (c is MonoBehaviour) Call(c, "Awake", null);
			}
			if (c is MonoBehaviour && ((Behaviour)c).m_Enabled && Object.Alive(c) && c.gameObject.Live) Call(c, "OnEnable", null);
		}

		internal static void Deactivated(Component c)
		{
			if (!c.m_Awoken) return;
			if (c is MonoBehaviour && ((Behaviour)c).m_Enabled) Call(c, "OnDisable", null);
			StopCoroutines(c as MonoBehaviour);
		}

		/// <summary>Calls a message by name, public or private, anywhere up the script's class chain; an
		/// IEnumerator result runs as a coroutine.</summary>
		internal static void Call(Component c, string method, object arg)
		{
			Type type = c.GetType();
			string key = type.FullName + "." + method;
			MethodInfo m;
			if (!s_Methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == method && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				s_Methods[key] = m;
			}
			if (m == null) return;
			object result;
			try
			{
				result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				// An exception from a script message is rethrown to whoever called Run or the host
				// method, ending the frame there; Unity instead logs such an exception and goes on
				// with the frame's other callbacks.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
		}

		// ---- coroutines and Invoke ----
		internal class Routine
		{
			internal MonoBehaviour m_Owner;
			internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
			internal YieldInstruction m_Wait;
			internal bool m_WaitFixed;
			internal int m_Frame;
			internal Coroutine m_Handle;
		}
		class PendingInvoke { internal MonoBehaviour m_Owner; internal string m_Method; internal double m_Time; }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { m_Owner = owner, m_Handle = new Coroutine() };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				r.m_Handle.m_Done = true;
				return r.m_Handle;
			}
			r.m_Stack.Push(routine);
			s_Routines.Add(r);
			Step(r);
			return r.m_Handle;
		}

		static void Resume(Func<Routine, bool> due)
		{
			foreach (Routine r in s_Routines.ToArray())
			{
				if (!s_Routines.Contains(r)) continue;
				if (!Object.Alive(r.m_Owner)) { Finish(r); continue; }
				if (due(r)) Step(r);
			}
		}

		static void Step(Routine r)
		{
			r.m_Wait = null; r.m_WaitFixed = false;
			while (r.m_Stack.Count > 0)
			{
				IEnumerator top = r.m_Stack.Peek();
				if (!top.MoveNext()) { r.m_Stack.Pop(); continue; }
				if (!s_Routines.Contains(r)) return;
				object cur = top.Current;
				if (cur is IEnumerator) { r.m_Stack.Push((IEnumerator)cur); continue; }
				if (cur is WaitForFixedUpdate) r.m_WaitFixed = true;
				else if (cur is YieldInstruction) r.m_Wait = (YieldInstruction)cur;
				r.m_Frame = s_Frame + 1;
				return;
			}
			Finish(r);
		}

		static void Finish(Routine r) { r.m_Handle.m_Done = true; s_Routines.Remove(r); }

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in s_Routines.Where(x => x.m_Owner == (object)owner).ToArray()) Finish(r);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			s_Invokes.Add(new PendingInvoke { m_Owner = owner, m_Method = method, m_Time = s_Time + delay });
		}
		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(i => i.m_Owner == (object)owner && (method == null || i.m_Method == method));
		}

		// ---- destroying ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, double>(obj, s_Time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				bool live = go.Live;
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, live);
				go.m_Destroyed = true;
				Transform p = go.transform.m_Parent;
				if (p != null) p.m_Children.Remove(go.transform);
				s_Objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyComponent(comp, comp.gameObject.Live);
				comp.gameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c, bool live)
		{
			if (live && c.m_Awoken)
			{
				if (c is MonoBehaviour && ((Behaviour)c).m_Enabled) Call(c, "OnDisable", null);
				if (c is MonoBehaviour) Call(c, "OnDestroy", null);
			}
			c.m_Destroyed = true;
			StopCoroutines(c as MonoBehaviour);
			CancelInvokes(c as MonoBehaviour, null);
			s_Components.Remove(c);
		}

		// ---- level loading ----
		internal static void LoadLevel(string name)
		{
			// The old scene is destroyed and the new one built at once, inside the call; in Unity
			// the load completes on a later frame. A name with no registered builder still clears
			// the scene and is recorded as loaded, where Unity logs an error and loads nothing.
			foreach (GameObject go in SceneObjects().Where(g => g.transform.m_Parent == null && !g.m_DontDestroy).ToArray())
				DestroyNow(go);
			Application.loadedLevelName = name;
			LoadedLevels.Add(name);
			Action builder;
			if (s_Scenes.TryGetValue(name, out builder)) Build(builder);
		}

		// ---- cloning ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : original as GameObject;
			// An original that is neither a GameObject nor a Component, such as a Material or a
			// Texture2D, comes back as the same object, unlike Unity's Instantiate, which returns
			// a new copy.
			if (source == null) return original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			foreach (GameObject g in Tree(clone))
				foreach (Component c in g.m_Components.ToArray()) if (!(c is Transform)) Added(c);
			return comp != null ? (Object)map[comp] : clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			Transform t = go.transform;
			t.m_LocalPosition = source.transform.m_LocalPosition;
			t.m_LocalRotation = source.transform.m_LocalRotation;
			t.m_LocalScale = source.transform.m_LocalScale;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || !Object.Alive(c)) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.m_Parent = t;
				t.m_Children.Add(childClone.transform);
			}
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour) ((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
			bool engine = from.GetType().Assembly == typeof(Host).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), true);
					if ((!engine && !serialized) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			// Any other reference object is shared between original and clone; Unity's Instantiate
			// gives the clone its own copy of a serializable class held in a field.
			return value;
		}
	}
}
