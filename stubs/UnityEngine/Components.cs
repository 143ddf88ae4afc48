// Stand-in for the Unity engine (not the engine itself): the built-in components as plain data. Nothing is
// drawn or heard and physics is not simulated: a Rigidbody2D only integrates its own velocity, and contacts,
// visibility and animation events come from the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Visible;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Material[] sharedMaterials { get; set; } = new Material[0];
		/// <summary>Set by the host, as a camera would see it; a change sends OnBecameVisible/OnBecameInvisible.</summary>
		public bool isVisible
		{
			get { return m_Visible; }
			set
			{
				if (m_Visible == value) return;
				m_Visible = value;
				gameObject.SendMessage(value ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		/// <summary>The first active camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.SceneObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x - Screen.width / 2f) / PixelsPerUnit, c.y + (s.y - Screen.height / 2f) / PixelsPerUnit, c.z + s.z);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float gravityScale { get; set; } = 1;
		public bool isKinematic { get; set; }
		bool m_FixedAngle;
		/// <summary>Changing it stops the body's spin, as the physics engine's fixed rotation does.</summary>
		public bool fixedAngle
		{
			get { return m_FixedAngle; }
			set { if (m_FixedAngle != value) angularVelocity = 0; m_FixedAngle = value; }
		}
		public Vector2 centerOfMass { get; set; }
		public void AddForce(Vector2 force) { if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass); }
		public void AddTorque(float torque) { if (!isKinematic && !fixedAngle) angularVelocity += torque * Time.fixedDeltaTime / mass; }

		/// <summary>One fixed step: drag, then the transform moves by the body's own velocity.</summary>
		internal void Step(float dt)
		{
			if (isKinematic) return;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			transform.position += (Vector3)(velocity * dt);
			if (!fixedAngle && angularVelocity != 0)
				transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 center { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}
	public class PolygonCollider2D : Collider2D { }
	public class Joint2D : Behaviour { }
	public class HingeJoint2D : Joint2D { }

	/// <summary>What a collision message carries; the host makes one for each contact it reports.</summary>
	public class Collision2D
	{
		public Collision2D(GameObject other, Vector2 relativeVelocity)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
		}
		public GameObject gameObject { get; private set; }
		public Vector2 relativeVelocity { get; private set; }
	}

	/// <summary>States are plain names: Play makes one current; clip events are the host's to send.</summary>
	public class Animator : Behaviour
	{
		string m_State = "";
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		public void Play(string stateName) { m_State = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State); }
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
	}

	public struct AnimatorStateInfo
	{
		readonly string m_Name;
		internal AnimatorStateInfo(string name) { m_Name = name; }
		public bool IsName(string name) { return m_Name == name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
		public float length { get; set; } = 1;
	}

	/// <summary>Plays nothing: a play lasts the clip's length (or until stopped, if looping) and is logged in
	/// Host.PlayedSounds.</summary>
	public class AudioSource : Behaviour
	{
		bool m_Playing;
		double m_Start;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public float time { get; set; }
		public bool isPlaying
		{
			get
			{
				if (!m_Playing) return false;
				float length = clip == null ? 0 : clip.length / Math.Max(Math.Abs(pitch), 0.01f);
				return loop || Host.s_Time - m_Start < length - time;
			}
		}
		public void Play()
		{
			m_Playing = true;
			m_Start = Host.s_Time;
			Host.PlayedSounds.Add(clip == null ? "" : clip.name);
		}
		public void Stop() { m_Playing = false; time = 0; }
	}

	public class ParticleSystemRenderer : Renderer { }

	/// <summary>Emits nothing: it only knows whether it is playing (for duration + startLifetime).</summary>
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		bool m_Playing;
		double m_Start;
		public float duration { get; set; } = 1;
		public float emissionRate { get; set; } = 10;
		public bool enableEmission { get; set; } = true;
		public float gravityModifier { get; set; }
		public float startLifetime { get; set; } = 1;
		public float startSize { get; set; } = 1;
		public float startSpeed { get; set; } = 5;
		public void Play() { m_Playing = true; m_Start = Host.s_Time; }
		public bool isPlaying { get { return m_Playing && Host.s_Time - m_Start < duration + startLifetime; } }
		public bool isStopped { get { return !isPlaying; } }
	}
}
