// Stand-in for Unity's built-in components and assets (renderers, colliders, cameras, animation,
// audio, particles, navigation, materials, textures): they keep the state the game sets and reads.
// Art is blank: clips have no length or events, textures and models are empty. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		/// <summary>
		/// Unlike Unity, where reading material clones the shared material for this renderer, here
		/// material and sharedMaterial are one lazily made blank material, so a change through
		/// either shows in both.
		/// </summary>
		public Material material { get { return _material ?? (_material = new Material((Shader)null)); } set { _material = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		/// <summary>
		/// Gives one slot rather than every material of the renderer, and a set keeps only the
		/// first element.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) material = value[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		/// <summary>
		/// A zero-size box at the transform's position, as is Collider.bounds, where Unity's bounds
		/// enclose the mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "";
		/// <summary>
		/// True whenever enabled, where Unity reports whether a camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; public Transform[] bones = new Transform[0]; public Transform rootBone; }
	public class LineRenderer : Renderer { public void SetPosition(int i, Vector3 p) { } public void SetVertexCount(int n) { } public void SetWidth(float a, float b) { } public void SetColors(Color a, Color b) { } }
	public class TrailRenderer : Renderer { public float time; }
	public class ParticleRenderer : Renderer { public float lengthScale, velocityScale, maxPartileSize, maxParticleSize; }
	public class MeshFilter : Component { public Mesh mesh; public Mesh sharedMesh; }
	public class Mesh : Object { public Bounds bounds; public Vector3[] vertices = new Vector3[0]; }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>
		/// Looks only on this object, where Unity also finds a Rigidbody on a parent.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}
	public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
	public class SphereCollider : Collider { public float radius = 0.5f; public Vector3 center; }
	public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2f; public Vector3 center; public int direction = 1; }
	public class MeshCollider : Collider { }
	/// <summary>
	/// Move shifts the transform by the whole offset with no collision and returns nothing, where
	/// Unity stops at colliders and returns collision flags.
	/// </summary>
	public class CharacterController : Collider { public float radius, height; public Vector3 center; public void Move(Vector3 d) { transform.position += d; } }
	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true, detectCollisions = true;
		public Vector3 velocity;
		public float mass = 1;
		public void AddForce(Vector3 f) { }
		public void MovePosition(Vector3 p) { transform.position = p; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}
	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Transform transform { get { return collider?.transform; } }
		public Vector3 point { get; set; }
		public float distance { get; set; }
	}
	public struct LayerMask
	{
		public int value;
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string name)
		{
			int i = Array.IndexOf(names, name);
			// Unity returns -1 for an undefined name; here such a name gets a layer from 8 to 31
			// taken from its hash code.
			return i >= 0 ? i : 8 + (Math.Abs(name.GetHashCode()) % 24);
		}
		public static string LayerToName(int layer) { return layer < names.Length ? names[layer] : ""; }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}
	/// <summary>No physics scene here: rays hit nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int mask) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float distance, int mask) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 dir, float distance) { return false; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int mask) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
		public static Collider[] OverlapSphere(Vector3 p, float r) { return new Collider[0]; }
		public static Collider[] OverlapSphere(Vector3 p, float r, int mask) { return new Collider[0]; }
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { }
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		/// <summary>
		/// Falls back to any camera when none is tagged MainCamera, where Unity gives null.
		/// </summary>
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? FindObjectOfType<Camera>(); } }
		public static Camera mainCamera { get { return main; } }
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }
		public static int allCamerasCount { get { return allCameras.Length; } }
		public int cullingMask = -1;
		public float orthographicSize = 1, fieldOfView = 60, depth, nearClipPlane = 0.3f, farClipPlane = 1000, aspect = 16f / 9f;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } set { } }
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		public Color backgroundColor;
		public CameraClearFlags clearFlags;
		public RenderTexture targetTexture;
		public bool useOcclusionCulling;
		// a plain mapping: world units to pixels through orthographicSize, centred on the camera
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			// Perspective cameras map the same way, without fieldOfView or rect: with
			// Screen.height 1080 and orthographicSize 5, s is 108, so one unit right of the camera
			// is 108 pixels right of centre.
			Vector3 l = transform.InverseTransformPoint(p);
			float s = Screen.height / (2f * orthographicSize);
			return new Vector3(Screen.width / 2f + l.x * s, Screen.height / 2f + l.y * s, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float s = (2f * orthographicSize) / Screen.height;
			return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) * s, (p.y - Screen.height / 2f) * s, p.z));
		}
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
		public Ray ViewportPointToRay(Vector3 p) { return ScreenPointToRay(ViewportToScreenPoint(p)); }
		public void Render() { }
	}
	public class RenderTexture : Texture { public RenderTexture(int w, int h, int d) { width = w; height = h; } public bool Create() { return true; } public void Release() { } }
	public class Light : Behaviour { public Color color; public float intensity; }
	public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationEvent
	{
		public string functionName = "", stringParameter = "";
		public float time, floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public AnimationState animationState { get; internal set; }
	}
	public class AnimationClip : Object
	{
		public float length;
		public float frameRate = 30;
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];
		public void AddEvent(AnimationEvent e) { events = events.Concat(new[] { e }).ToArray(); }
	}
	public class AnimationState
	{
		public AnimationClip clip;
		public string name = "";
		public float speed = 1, time, weight, normalizedSpeed = 1;
		public bool enabled;
		public WrapMode wrapMode;
		public int layer;
		public AnimationBlendMode blendMode;
		public float length { get { return clip?.length ?? 0; } }
		public float normalizedTime { get { return length > 0 ? time / length : 1; } set { time = value * length; } }
		public void AddMixingTransform(Transform t) { }
		public void AddMixingTransform(Transform t, bool recursive) { }
	}
	/// <summary>Plays the clips it holds by time; blank clips (no length) end at once.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true, animatePhysics;
		public WrapMode wrapMode;
		public AnimationCullingType cullingType;
		AnimationState playing;
		float startedAt;

		public AnimationState this[string name] { get { return states.TryGetValue(name ?? "", out AnimationState s) ? s : null; } }
		public int GetClipCount() { return states.Count; }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public void AddClip(AnimationClip c, string name) { states[name] = new AnimationState { clip = c, name = name, wrapMode = c.wrapMode }; }
		/// <summary>
		/// The frame range is ignored and the whole clip is stored, where Unity cuts those frames
		/// into a new clip.
		/// </summary>
		public void AddClip(AnimationClip c, string name, int first, int last) { AddClip(c, name); }
		public void RemoveClip(string name) { states.Remove(name); }
		public void RemoveClip(AnimationClip c) { foreach (var k in states.Where(p => p.Value.clip == c).Select(p => p.Key).ToList()) states.Remove(k); }
		public bool isPlaying { get { return playing != null && IsRunning(playing); } }
		public bool IsPlaying(string name) { return playing != null && playing.name == name && IsRunning(playing); }
		bool IsRunning(AnimationState s)
		{
			if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever) return s.length > 0;
			return Time.time - startedAt < s.length / Math.Max(Math.Abs(s.speed), 1e-3f);
		}
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			// The state's time is reset and never advanced, unlike Unity, so normalizedTime reads
			// 0 while playing; IsRunning measures from startedAt instead.
			playing = s; s.enabled = true; s.time = 0; startedAt = Time.time;
			return true;
		}
		/// <summary>
		/// Cross-fades and queued plays start the clip at once, with no fade and no waiting for the
		/// current clip as in Unity.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade) { Play(name); }
		public void CrossFade(string name, float fade, PlayMode mode) { Play(name); }
		public AnimationState CrossFadeQueued(string name) { Play(name); return this[name]; }
		public AnimationState CrossFadeQueued(string name, float fade, QueueMode q) { Play(name); return this[name]; }
		public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
		public AnimationState PlayQueued(string name, QueueMode q) { Play(name); return this[name]; }
		public void Blend(string name) { }
		public void Blend(string name, float weight) { }
		public void Blend(string name, float weight, float fade) { }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing != null && playing.name == name) playing = null; }
		public void Rewind() { startedAt = Time.time; }
		public void Rewind(string name) { Rewind(); }
		public void Sample() { }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}
	public class Animator : Behaviour
	{
		public float speed = 1;
		public void Play(string name) { }
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool v) { }
		public void SetInteger(string name, int v) { }
		public void SetFloat(string name, float v) { }
	}

	public class AudioClip : Object { public float length; public int samples, channels = 1, frequency = 44100; }
	/// <summary>No sound device: a source plays for its clip's length (blank clips: none).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time, minDistance = 1, maxDistance = 500, priority = 128;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume;
		float startedAt = -1;
		public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop ? clip.length > 0 : Time.time - startedAt < clip.length); } }
		public void Play() { startedAt = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volume) { }
		public void Stop() { startedAt = -1; }
		/// <summary>
		/// Drops the position like Stop, so a later Play starts over, unlike Unity's resumable
		/// pause.
		/// </summary>
		public void Pause() { startedAt = -1; }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public float startSize = 1, startSpeed = 1, startLifetime = 1, duration = 1, playbackSpeed = 1, startDelay, emissionRate, startRotation;
		public Color startColor = Color.white;
		public bool loop, playOnAwake = true, enableEmission = true;
		public int maxParticles = 1000, particleCount;
		public float time;
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public bool isPaused { get { return false; } }
		public bool IsAlive() { return IsAlive(true); }
		/// <summary>
		/// Alive only while playing and looping, so a one-shot system reads dead right after Play,
		/// where Unity counts it alive while it emits or has particles.
		/// </summary>
		public bool IsAlive(bool withChildren) { return playing && loop; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = true; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }
		public void Pause() { playing = false; }
		public void Pause(bool withChildren) { playing = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Emit(int count) { }
	}
	public class ParticleEmitter : Component
	{
		public float minSize, maxSize, minEnergy, maxEnergy, minEmission, maxEmission, emitterVelocityScale;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		public bool emit = true, enabled = true, useWorldSpace;
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
	}
	public class ParticleAnimator : Component { public float sizeGrow; public Vector3 force, rndForce; public bool autodestruct; }

	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }
	/// <summary>No navigation mesh: the agent walks straight to its destination at its speed.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, angularSpeed = 120, acceleration = 8, stoppingDistance, radius = 0.5f, height = 2, baseOffset;
		public bool updatePosition = true, updateRotation = true, autoBraking = true;
		public int avoidancePriority = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType;
		Vector3 _destination;
		bool _hasPath;
		public Vector3 destination { get { return _destination; } set { SetDestination(value); } }
		public bool hasPath { get { return _hasPath; } }
		public bool pathPending { get { return false; } }
		public bool isStopped { get { return !_hasPath; } set { if (value) Stop(); } }
		public float remainingDistance { get { return _hasPath ? Vector3.Distance(transform.position, _destination) : 0; } }
		public Vector3 velocity { get { return _hasPath ? (_destination - transform.position).normalized * speed : Vector3.zero; } set { } }
		public bool SetDestination(Vector3 p) { _destination = p; _hasPath = true; return true; }
		public void Stop() { _hasPath = false; }
		public void Stop(bool stopUpdates) { Stop(); }
		public void Resume() { _hasPath = true; }
		public void ResetPath() { _hasPath = false; }
		public bool Warp(Vector3 p) { transform.position = p; _hasPath = false; return true; }
		public void Move(Vector3 offset) { transform.position += offset; }
		internal void Update()
		{
			if (!_hasPath || !updatePosition) return;
			Vector3 pos = transform.position;
			transform.position = Vector3.MoveTowards(pos, _destination, speed * Time.deltaTime);
			if (Vector3.Distance(transform.position, _destination) <= Math.Max(stoppingDistance, 1e-3f)) _hasPath = false;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Returns a new shader for any name, where Unity returns null for one it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public int renderQueue { get; set; }
		public Material(Shader s) { shader = s; }
		public Material(Material m) { shader = m?.shader; if (m != null) foreach (var p in m.props) props[p.Key] = p.Value; }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { return props.TryGetValue(n, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string n, float f) { props[n] = f; }
		public float GetFloat(string n) { return props.TryGetValue(n, out object v) ? (float)v : 0f; }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { return props.TryGetValue(n, out object v) ? (Texture)v : null; }
		public void SetVector(string n, Vector4 v) { props[n] = v; }
		/// <summary>
		/// True only for properties set on this material, not those its shader declares as in
		/// Unity.
		/// </summary>
		public bool HasProperty(string n) { return props.ContainsKey(n); }
		public void SetTextureOffset(string n, Vector2 o) { }
		public void CopyPropertiesFromMaterial(Material m) { foreach (var p in m.props) props[p.Key] = p.Value; }
	}
	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4, Alpha8 = 1 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		public int anisoLevel;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int w, int h) { width = w; height = h; }
		public Texture2D(int w, int h, TextureFormat f, bool mip) { width = w; height = h; }
		/// <summary>
		/// Reports success for any non-empty data without decoding it, so width and height stay as
		/// they were, where Unity decodes and resizes.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void Apply() { }
		public void Apply(bool mips) { }
		public Color GetPixel(int x, int y) { return Color.clear; }
		public void SetPixel(int x, int y, Color c) { }
		public byte[] EncodeToPNG() { return new byte[0]; }
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
	}
	public class Sprite : Object { public Texture2D texture; public Rect rect; }
	public class Font : Object
	{
		public Material material;
		public bool dynamic = true;
		public bool HasCharacter(char c) { return true; }
		public void RequestCharactersInTexture(string s) { }
		public void RequestCharactersInTexture(string s, int size) { }
		public void RequestCharactersInTexture(string s, int size, FontStyle style) { }
		public bool GetCharacterInfo(char ch, out CharacterInfo info) { info = new CharacterInfo(); return true; }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { info = new CharacterInfo { width = size / 2f }; return true; }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style) { return GetCharacterInfo(ch, out info, size); }
		public static Action<Font> textureRebuilt;
	}
	public struct CharacterInfo { public float width; public int size; public Rect uv, vert; public bool flipped; public FontStyle style; public int index; }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class GUIText : Behaviour { public string text = ""; public Font font; public Material material; public int fontSize; }
}
