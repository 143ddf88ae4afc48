// Stand-in for the Unity engine (not the engine itself): the object model — Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform — with Unity's null rules, lifecycle messages and hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";
		static int s_NextID;
		readonly int m_ID = ++s_NextID;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = ReferenceEquals(a, null), bIsNull = ReferenceEquals(b, null);
			if (aIsNull && bIsNull) return true;
			if (bIsNull) return !Alive(a);
			if (aIsNull) return !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && !Alive(this)); }
		public override int GetHashCode() { return m_ID; }
		/// <summary>
		/// Uses the short type name, as in "Player (GameObject)", where Unity gives the namespaced
		/// name, such as "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Host.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			// Marks the root of the object's hierarchy, so a call on a child keeps its whole tree;
			// Unity only honours the call on a root object or a component of one and warns
			// otherwise.
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}
		public static Object Instantiate(Object original) { return Host.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).OfType<T>().Where(Alive).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Asset;
		internal bool m_DontDestroy;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			Host.Register(this);
		}

		internal void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); }

		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws when the tag is not defined
		/// in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && !m_Destroyed && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}
		internal bool IsAsset { get { return m_Transform.root.gameObject.m_Asset; } }
		/// <summary>In the running scene and active: its enabled scripts get messages from the frame loop.</summary>
		internal bool Live { get { return !m_Destroyed && activeInHierarchy && !IsAsset; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			List<GameObject> tree = Host.Tree(this);
			bool[] before = tree.Select(g => g.Live).ToArray();
			m_ActiveSelf = value;
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].Live;
				if (before[i] && !now)
				{
					foreach (Component c in tree[i].m_Components.ToArray()) Host.Deactivated(c);
				}
				else if (!before[i] && now)
				{
					foreach (Component c in tree[i].m_Components.ToArray()) Host.Activated(c);
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			return m_Components.FirstOrDefault(c => Alive(c) && type.IsInstanceOfType(c));
		}
		public T[] GetComponents<T>() { return m_Components.Where(Alive).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Host.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			// Walks the object and its parents without checking whether they are active, whereas
			// Unity's GetComponentInParent by default only returns components on active objects.
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour && Alive(c)) Host.Call(c, methodName, value);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null); }
		public void BroadcastMessage(string methodName, object value)
		{
			foreach (GameObject g in Host.Tree(this))
				if (g.activeInHierarchy) g.SendMessage(methodName, value);
		}

		public static GameObject Find(string name)
		{
			// Compares the whole name, so a path such as "Root/Child" matches only an object
			// literally named that; Unity's GameObject.Find walks the hierarchy when the name
			// contains a slash.
			return Host.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null here, as does one no active object carries;
			// Unity throws for a tag not defined in the project.
			return Host.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

		public Rigidbody2D rigidbody2D { get { return m_GameObject.rigidbody2D; } }
		/// <summary>A particle system's renderer is its own ParticleSystemRenderer, as in Unity.</summary>
		public Renderer renderer { get { return this is ParticleSystem ? GetComponent<ParticleSystemRenderer>() : m_GameObject.renderer; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!Alive(this) || !m_Awoken || !m_GameObject.Live) return;
				Host.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Host.StopCoroutines(this); }
		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (ReferenceEquals(value, m_Parent)) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if (value != null) value.m_Children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
			}
		}
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.m_Children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		/// <summary>Stored normalised, as Unity does: a zero quaternion becomes identity.</summary>
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value.Normalized(); } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value.Normalized(); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		/// <summary>Moves along the object's own axes, as Unity's one-argument Translate does.</summary>
		public void Translate(Vector3 translation) { position += rotation * translation; }
		static float Div(float a, float b) { return Math.Abs(b) < 1e-9f ? 0 : a / b; }
	}
}
