// Stand-in for the Unity player: it starts the server stand-in (unless the setting GAME_SERVER
// names another, as host:port of its HTTP side), builds each scene the game loads (Scenes.cs), runs
// frames in real time, and reads typed commands as its input device:
//   call Component.Method [arguments]   what a click or a typed value calls, on the live object
//   click Name                           the click on the active object of that name (OnClick to each component)
//   wait N                               N seconds of frames
//   show [Name]                          the active objects under Name with their widget state
//   quit
// Saved data (PlayerPrefs) lives in the folder GAME_DATA_DIR, by default .player-data in the repo.
using System;
using System.Collections;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Player : IDisposable
{
	/// <summary>The host the game's version config names; it is reached at the server stand-in.</summary>
	public const string ConfigHost = "cdn.game.example";
	public const float FrameTime = 1f / 30f;

	readonly Queue<KeyValuePair<string, AsyncOperation>> levels = new Queue<KeyValuePair<string, AsyncOperation>>();
	GameServer server;
	public TextWriter Out = Console.Out;
	public GameServer Server { get { return server; } }

	public static string RepoRoot()
	{
		for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
		return Directory.GetCurrentDirectory();
	}

	/// <summary>Settings, the server, and the first scene (index 0, "Login").</summary>
	public void Start()
	{
		Engine.Reset();
		string root = RepoRoot();
		UnityEngine.Resources.folder = Path.Combine(root, "src", "Resources");
		Application.dataFolder = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(root, ".player-data");
		PlayerPrefs.Reload();
		string remote = Environment.GetEnvironmentVariable("GAME_SERVER");
		if (string.IsNullOrEmpty(remote))
		{
			server = new GameServer(Path.Combine(root, "stubs", "GameServer", "account.json"));
			server.Start("127.0.0.1");
			remote = "127.0.0.1:" + server.HttpPort;
		}
		WWW.HostMap[ConfigHost] = remote;
		Debug.LogHandler = Log;
		Engine.LoadLevelHandler = (name, op) => levels.Enqueue(new KeyValuePair<string, AsyncOperation>(name, op));
		Load("Login");
	}

	string lastLog;
	void Log(LogType type, string line)
	{
		// a placeholder's handler failing every frame would flood the console: repeats are not printed
		string text = (type == LogType.Log ? "" : type + ": ") + line;
		if (text == lastLog) return;
		lastLog = text;
		Out.WriteLine(text);
	}

	void Load(string name)
	{
		Engine.UnloadScene();
		Application.loadedLevelName = Scenes.Name(name);
		Scenes.Build(Application.loadedLevelName);
	}

	/// <summary>One frame, then the levels the game asked for during it.</summary>
	public void Frame()
	{
		Engine.Frame(FrameTime);
		while (levels.Count > 0)
		{
			var level = levels.Dequeue();
			Load(level.Key);
			if (level.Value != null) level.Value.Complete();
		}
	}

	/// <summary>Runs frames for the given seconds, in real time (the network is real).</summary>
	public void Wait(float seconds)
	{
		var clock = Stopwatch.StartNew();
		int frames = (int)Math.Round(seconds / FrameTime);
		for (int i = 1; i <= frames && !Engine.QuitRequested; i++)
		{
			Frame();
			int ahead = (int)(i * FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) System.Threading.Thread.Sleep(ahead);
		}
	}

	/// <summary>Reads commands until quit or the end of the input.</summary>
	public void Run(TextReader input)
	{
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			if (line == "quit") break;
			try { Command(line); }
			catch (Exception e) { Out.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message); }
		}
	}

	public void Command(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "show": Out.Write(Show(words.Length > 1 ? words[1] : null)); break;
			case "call":
				int dot = words[1].LastIndexOf('.');
				object result = Call(words[1].Substring(0, dot), words[1].Substring(dot + 1), words.Skip(2).ToArray());
				Out.WriteLine(result == null ? "ok" : "ok: " + result);
				break;
			case "click": Click(words[1]); Out.WriteLine("ok"); break;
			default: throw new ArgumentException("unknown command " + words[0] + " (call, click, wait, show, quit)");
		}
	}

	/// <summary>Calls a method on the live component of that type, as a click would.</summary>
	public object Call(string typeName, string method, params string[] args)
	{
		Component target = Engine.AllObjects().OrderBy(g => g.activeInHierarchy ? 0 : 1)
			.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == typeName);
		if (target == null) throw new ArgumentException("no live " + typeName);
		MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length >= args.Length
				&& x.GetParameters().Skip(args.Length).All(p => p.IsOptional));
		if (m == null) throw new ArgumentException(typeName + " has no " + method + " for " + args.Length + " arguments");
		ParameterInfo[] ps = m.GetParameters();
		object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		object r = m.Invoke(m.IsStatic ? null : target, values);
		if (r is IEnumerator routine && target is MonoBehaviour mb) { mb.StartCoroutine(routine); return null; }
		return r;
	}

	/// <summary>The click on the active object of that name, as NGUI's camera sends it: OnClick to each of its components.</summary>
	public void Click(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null) throw new ArgumentException("no active " + name);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	static object Convert(string s, Type t)
	{
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s, true);
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	/// <summary>The active objects under the named one (or the whole scene), with their widget state.</summary>
	public string Show(string name)
	{
		var b = new StringBuilder();
		IEnumerable<GameObject> tops = name == null ? Engine.Roots()
			: Engine.AllObjects().Where(g => g.name == name && g.activeInHierarchy).Take(1);
		foreach (GameObject g in tops) Show(g, "", b);
		return b.ToString();
	}

	static void Show(GameObject g, string indent, StringBuilder b)
	{
		if (!g.activeSelf) return;
		var parts = new List<string>();
		foreach (Component c in g.GetComponents<Component>())
		{
			if (c is UILabel l) parts.Add("label \"" + l.text + "\"");
			else if (c is UISprite s) { if (s.spriteName != "") parts.Add("sprite " + s.spriteName); }
			else if (c is UIToggle t) parts.Add("toggle " + (t.value ? "on" : "off"));
			else if (c is UIInput i) parts.Add("input \"" + i.value + "\"");
			else if (c is UIProgressBar p) parts.Add("value " + p.value.ToString("0.##", CultureInfo.InvariantCulture));
			else if (c is UIButton u && !u.isEnabled) parts.Add("button disabled");
			else if (c is MonoBehaviour && !(c is UIRect) && !(c is UIWidgetContainer)) parts.Add(c.GetType().Name);
		}
		b.Append(indent).Append(g.name);
		if (parts.Count > 0) b.Append(": ").Append(string.Join(", ", parts));
		b.Append('\n');
		foreach (Transform child in g.transform) Show(child.gameObject, indent + "  ", b);
	}

	public void Dispose()
	{
		Engine.Reset();
		if (server != null) server.Dispose();
	}
}
