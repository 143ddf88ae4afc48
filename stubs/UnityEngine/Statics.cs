// Stand-in for the Unity engine (not the engine itself): time, input, screen, application, player prefs,
// resources and asset bundles (a registry the host fills), logging, yield instructions and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)(Host.s_InFixed ? Host.s_FixedTime : Host.s_Time); } }
		public static float deltaTime { get { return Host.s_InFixed ? fixedDeltaTime : s_DeltaTime; } internal set { s_DeltaTime = value; } }
		static float s_DeltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static class Input
	{
		/// <summary>Set by the host (a touch device reports its first finger here).</summary>
		public static Vector3 mousePosition { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English }

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string loadedLevelName { get; internal set; } = "";
		public static void OpenURL(string url) { Host.OpenedURLs.Add(url); }
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
	}

	/// <summary>Kept in memory for the life of the process (Host.Reset is a new install).</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static T Get<T>(string key, T fallback) { object v; return s_Values.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { s_Values[key] = value; }
		public static void DeleteAll() { s_Values.Clear(); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>What the host registered under the path; missing art (a Sprite or AudioClip) is a blank
		/// placeholder named after the file.</summary>
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (Host.s_Resources.TryGetValue(path, out asset) && Object.Alive(asset) && type.IsInstanceOfType(asset)) return asset;
			string file = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Sprite)) return new Sprite(file);
			if (type == typeof(AudioClip)) return new AudioClip(file);
			return null;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AssetBundle : Object
	{
		internal readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
		/// <summary>The bundle the host registered under that name, or null.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			AssetBundle b;
			return Host.s_Bundles.TryGetValue(path, out b) && Alive(b) ? b : null;
		}
		public Object Load(string name, Type type)
		{
			Object asset;
			return m_Assets.TryGetValue(name, out asset) && type.IsInstanceOfType(asset) ? asset : null;
		}
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type) }; }
		public void Unload(bool unloadAllLoadedObjects)
		{
			Host.s_Bundles.Remove(name);
			if (unloadAllLoadedObjects) foreach (Object o in m_Assets.Values) o.m_Destroyed = true;
			m_Destroyed = true;
		}
	}

	public class YieldInstruction
	{
		internal virtual bool IsDone() { return true; }
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly double m_Until;
		public WaitForSeconds(float seconds) { m_Until = (Host.s_InFixed ? Host.s_FixedTime : Host.s_Time) + seconds; }
		internal override bool IsDone() { return Host.s_Time + 1e-6 >= m_Until; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal bool m_Done;
		internal override bool IsDone() { return m_Done; }
	}
	public class AsyncOperation : YieldInstruction
	{
	}
	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	/// <summary>Opens no connection (the ad server is not here): done on the next frame, it gives the texture
	/// the host registered for the URL, else a blank placeholder texture named after the file.</summary>
	public class WWW : YieldInstruction
	{
		readonly string m_URL;
		public WWW(string url) { m_URL = url; }
		public Texture2D texture
		{
			get { Texture2D t; return Host.s_Textures.TryGetValue(m_URL, out t) ? t : new Texture2D(m_URL.Substring(m_URL.LastIndexOf('/') + 1)); }
		}
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type;
		public RequireComponent(Type type) { m_Type = type; }
	}
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
