// Stand-in for Unity's runtime services: attributes, Time (advanced by the player loop), Debug
// (the console), Application (levels handed to the player), PlayerPrefs (a file under the data
// folder) and Resources (TextAssets from src/Resources, blank placeholders for art). Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// Equals deltaTime, where Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			unscaledTime += dt;
			// Grows by the frame step given to Advance, not by wall-clock time as in Unity.
			realtimeSinceStartup += dt;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			frameCount++;
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Each line the game logs, with its type, for whoever listens (the player prints them).</summary>
		public static Action<LogType, string> LogHandler = (t, s) => Console.WriteLine((t == LogType.Log ? "" : t + ": ") + s);
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object m) { LogHandler(LogType.Log, m?.ToString() ?? "Null"); }
		public static void Log(object m, Object context) { Log(m); }
		public static void LogWarning(object m) { LogHandler(LogType.Warning, m?.ToString() ?? "Null"); }
		public static void LogWarning(object m, Object context) { LogWarning(m); }
		public static void LogError(object m) { LogHandler(LogType.Error, m?.ToString() ?? "Null"); }
		public static void LogError(object m, Object context) { LogError(m); }
		public static void LogException(Exception e) { LogHandler(LogType.Exception, e.ToString()); }
		public static void LogFormat(string f, params object[] a) { Log(string.Format(f, a)); }
		public static void LogErrorFormat(string f, params object[] a) { LogError(string.Format(f, a)); }
		public static void LogWarningFormat(string f, params object[] a) { LogWarning(string.Format(f, a)); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
		public static void Break() { }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
	public enum SystemLanguage { Korean, English, Chinese, Japanese, ChineseSimplified, ChineseTraditional, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>The folder for saved data (PlayerPrefs, persistentDataPath); a setting of the player.</summary>
		public static string dataFolder = Path.Combine(Path.GetTempPath(), "game-data");
		public static string loadedLevelName { get; set; } = "";
		public static int loadedLevel { get; set; }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.Korean;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; }
		public static string version = "1.0.0";
		public static string bundleIdentifier = "com.game.client";
		public static string persistentDataPath { get { Directory.CreateDirectory(dataFolder); return dataFolder; } }
		/// <summary>
		/// Unity gives temporaryCachePath and dataPath folders of their own; here both are the
		/// persistent data folder.
		/// </summary>
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static string dataPath { get { return persistentDataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }
		public static bool isLoadingLevel { get; internal set; }

		/// <summary>
		/// Nothing loads here: with no handler set the call does nothing, where Unity loads the
		/// level itself.
		/// </summary>
		public static void LoadLevel(string name) { Engine.LoadLevelHandler?.Invoke(name, null); }
		public static void LoadLevel(int index) { LoadLevel(index.ToString()); }
		/// <summary>
		/// Behaves as LoadLevel, which is handed to the same handler, not as an added scene as in
		/// Unity.
		/// </summary>
		public static void LoadLevelAdditive(string name) { LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Engine.LoadLevelHandler?.Invoke(name, op); return op; }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(index.ToString()); }
		public static void Quit() { Engine.QuitRequested = true; Engine.Broadcast("OnApplicationQuit", null); }
		/// <summary>
		/// Only logs the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void CaptureScreenshot(string file) { }
	}

	public class AsyncOperation : YieldInstruction, IAsyncWait
	{
		internal bool done;
		/// <summary>Marks the operation done (the player, once it has built the scene).</summary>
		public void Complete() { done = true; }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Only 0 or 1, where Unity reports fractional progress.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('\t');
						if (i > 0) values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		/// <summary>Forgets the values read, so that they are read again from the file (a new start).</summary>
		public static void Reload() { values = null; }
		public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value))); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		/// <summary>
		/// Each value is stored behind one type letter ("s", "i" or "f"), and every set or delete
		/// rewrites the whole file at once, where Unity writes on Save or on quitting.
		/// </summary>
		public static void SetString(string key, string v) { Values[key] = "s" + v; Save(); }
		public static void SetInt(string key, int v) { Values[key] = "i" + v; Save(); }
		public static void SetFloat(string key, float v) { Values[key] = "f" + v.ToString(System.Globalization.CultureInfo.InvariantCulture); Save(); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string def) { return Values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : def; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int def) { return Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : def; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float def)
		{
			return Values.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : def;
		}
	}

	public class TextAsset : Object
	{
		byte[] data;
		public TextAsset() { data = new byte[0]; }
		public TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		/// <summary>The folder that holds the game's Resources (src/Resources); a setting of the player.</summary>
		public static string folder = "Resources";

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			string file = FindFile(path);
			if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
				return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			// Unity returns null for a missing resource; here a blank placeholder of the asked
			// type comes back instead, and null only in the cases Placeholder gives null.
			return Placeholder(path, type);
		}
		// Unity's resource paths do not heed case: each part is matched without it.
		static string FindFile(string path)
		{
			string dir = folder;
			string[] parts = path.Replace('\\', '/').Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				if (!Directory.Exists(dir)) return null;
				bool last = i == parts.Length - 1;
				string hit = (last ? Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f).Equals(parts[i], StringComparison.OrdinalIgnoreCase))
					: Directory.GetDirectories(dir).Where(d => Path.GetFileName(d).Equals(parts[i], StringComparison.OrdinalIgnoreCase))).FirstOrDefault();
				if (hit == null) return null;
				dir = hit;
			}
			return dir;
		}
		/// <summary>Missing art: a blank object of the asked type (a prefab is an empty game object outside the scene).</summary>
		internal static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			// a character's clip (Arts/Character/Animation/...): blank, without length or events
			if (type == typeof(Object) && path.Replace('\\', '/').IndexOf("Character/Animation/", StringComparison.OrdinalIgnoreCase) >= 0)
				return new AnimationClip { name = name };
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				var go = new GameObject(name, false);
				// a sound prefab is a silent audio source
				if (path.Replace('\\', '/').Split('/').Any(p => p.Equals("sounds", StringComparison.OrdinalIgnoreCase)))
					go.AddComponentInternal(typeof(AudioSource), false);
				// a character prefab is a model with its (clipless) Animation, its agent and its collider
				if (path.Replace('\\', '/').IndexOf("Character/Prefab/", StringComparison.OrdinalIgnoreCase) >= 0)
					foreach (Type part in new[] { typeof(Animation), typeof(NavMeshAgent), typeof(CapsuleCollider) })
						go.AddComponentInternal(part, false);
				// a town building's model is animated: an animation without clips
				if (path.Replace('\\', '/').IndexOf("Town/Objects/", StringComparison.OrdinalIgnoreCase) >= 0)
					go.AddComponentInternal(typeof(Animation), false);
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
				return type.IsAbstract ? null : new GameObject(name, false).AddComponentInternal(type, false);
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
			var o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}
		/// <summary>
		/// Always empty, where Unity returns every asset found at the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static Object[] LoadAll(string path, Type t) { return new Object[0]; }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		/// <summary>
		/// Loads at once and is already done when returned, where Unity loads in the background.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type t) { return new ResourceRequest { asset = Load(path, t), done = true }; }
		public static void UnloadAsset(Object o) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}

	public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }
}
