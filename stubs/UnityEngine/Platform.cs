// Stand-in for Unity's device and platform services: the screen, an input device on which no key
// or button is ever down, WWW over real HTTP, asset bundles (none are had), the Android bridge
// (whose calls reach nothing) and social sign-in (which never succeeds by itself). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static float dpi = 160;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool fullScreen;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		/// <summary>
		/// The full flag is ignored and fullScreen is left as it was, while Unity's SetResolution
		/// also sets full-screen mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
	}
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Mouse0 = 323, Mouse1, Mouse2 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}
	/// <summary>No input device: nothing is ever pressed. Jobs are run by calling what a click calls.</summary>
	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static bool multiTouchEnabled { get; set; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static string inputString { get { return ""; } }
		public static Touch GetTouch(int i) { throw new ArgumentOutOfRangeException(nameof(i)); }
		public static bool GetKey(KeyCode k) { return false; }
		public static bool GetKeyDown(KeyCode k) { return false; }
		public static bool GetKeyUp(KeyCode k) { return false; }
		public static bool GetKey(string k) { return false; }
		public static bool GetKeyDown(string k) { return false; }
		public static bool GetKeyUp(string k) { return false; }
		public static bool GetMouseButton(int b) { return false; }
		public static bool GetMouseButtonDown(int b) { return false; }
		public static bool GetMouseButtonUp(int b) { return false; }
		public static bool GetButton(string b) { return false; }
		public static bool GetButtonDown(string b) { return false; }
		public static bool GetButtonUp(string b) { return false; }
		public static float GetAxis(string a) { return 0f; }
		public static float GetAxisRaw(string a) { return 0f; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "local-device-0001";
		public static string deviceModel { get { return "stand-in"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return 4096; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}
	/// <summary>
	/// Does nothing, where Unity vibrates the device.
	/// </summary>
	public static class Handheld { public static void Vibrate() { } }
	public static class QualitySettings
	{
		public static int vSyncCount;
		public static int currentLevel;
		public static void SetQualityLevel(int level) { currentLevel = level; }
		public static void SetQualityLevel(int level, bool apply) { currentLevel = level; }
		public static int GetQualityLevel() { return currentLevel; }
	}
	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static bool CleanCache() { return true; }
		public static bool IsVersionCached(string url, int version) { return false; }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }
		/// <summary>
		/// Reads from Resources by name, not from the bundle's contents as Unity does.
		/// </summary>
		public Object Load(string name) { return Resources.Load(name); }
		public Object Load(string name, Type t) { return Resources.Load(name, t); }
		public Object[] LoadAll() { return new Object[0]; }
		public T LoadAsset<T>(string name) where T : Object { return Resources.Load<T>(name); }
		public Object LoadAsset(string name, Type t) { return Resources.Load(name, t); }
		public AssetBundleRequest LoadAsync(string name, Type t) { return new AssetBundleRequest { asset = Load(name, t), done = true }; }
		/// <summary>
		/// Always false, even for a name that Load finds through Resources.
		/// </summary>
		public bool Contains(string name) { return false; }
		public void Unload(bool all) { }
		/// <summary>
		/// Always null whatever the bytes, where Unity builds a bundle from them.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] data) { return null; }
	}
	public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
	}

	/// <summary>A real HTTP request, run in the background; a coroutine may yield it until done.</summary>
	public class WWW : IDisposable, IAsyncWait
	{
		/// <summary>Hosts the game names and where they are reached here (the server stand-in), e.g.
		/// "config.example.com" to "127.0.0.1:8080". A setting of the player.</summary>
		public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task task;
		byte[] data;
		string err;
		public string url { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data, form == null ? null : "application/x-www-form-urlencoded") { }
		public WWW(string url, byte[] postData) : this(url, postData, (string)null) { }
		/// <summary>
		/// The headers are dropped and never sent, while Unity adds them to the request.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, (string)null) { }
		WWW(string url, byte[] postData, string contentType)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Map(url));
					if (postData != null)
					{
						req.Content = new ByteArrayContent(postData);
						if (contentType != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
					}
					using (HttpResponseMessage r = await client.SendAsync(req))
					{
						data = await r.Content.ReadAsByteArrayAsync();
						foreach (var h in r.Headers.Concat(r.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
						if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { err = e.Message; data = new byte[0]; }
			});
		}
		static string Map(string url)
		{
			var u = new UriBuilder(url);
			if (HostMap.TryGetValue(u.Host, out string to))
			{
				string[] hp = to.Split(':');
				u.Host = hp[0];
				if (hp.Length > 1) u.Port = int.Parse(hp[1]);
				if (u.Scheme == "https") u.Scheme = "http";
			}
			return u.Uri.ToString();
		}
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Only 0 or 1, where Unity reports fractional download progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return isDone ? data : null; } }
		public string text { get { return isDone && data != null ? new System.Text.UTF8Encoding(false).GetString(data) : ""; } }
		public Texture2D texture { get { var t = new Texture2D(); t.LoadImage(bytes); return t; } }
		/// <summary>
		/// An empty clip that ignores the downloaded bytes, unlike Unity, which decodes them.
		/// </summary>
		public AudioClip audioClip { get { return new AudioClip(); } }
		public AssetBundle assetBundle { get { return null; } }
		public void Dispose() { }
		/// <summary>
		/// The version is ignored and nothing is cached, so each call downloads again.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}

	/// <summary>The Android bridge: no Java runtime here, so calls reach nothing and return defaults.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string method, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return default(T); }
		public void CallStatic(string method, params object[] args) { }
		public T CallStatic<T>(string method, params object[] args) { return default(T); }
		public T Get<T>(string field) { return default(T); }
		public void Set<T>(string field, T value) { }
		/// <summary>
		/// Unlike Unity, no Java field is read: asking for an AndroidJavaObject gives a new empty
		/// one named after the field, so a chained call lands on that dead object.
		/// </summary>
		public T GetStatic<T>(string field) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(field) : default(T); }
		public void SetStatic<T>(string field, T value) { }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
	public struct jvalue { public IntPtr l; }
	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr method, jvalue[] args) { return IntPtr.Zero; }
	}
	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr cls, string name) { return IntPtr.Zero; }
		public static IntPtr GetMethodID(IntPtr cls, string name, string sig) { return IntPtr.Zero; }
		public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args?.Length ?? 0]; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
}
namespace UnityEngine.UI
{
	public interface ILayoutElement { }
}
