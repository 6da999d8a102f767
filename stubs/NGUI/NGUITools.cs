// A small working stand-in for NGUI's helpers, written for this project (not NGUI's code): adding
// children, (de)activating, layers, the camera of a layer, and the real time that tweens use.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new empty child of parent, on its layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		var go = new GameObject();
		Attach(go, parent);
		return go;
	}
	public static GameObject AddChild(GameObject parent, bool undo) { return AddChild(parent); }
	/// <summary>A copy of prefab as a child of parent, placed at the parent's origin, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		Attach(go, parent);
		return go;
	}
	static void Attach(GameObject go, GameObject parent)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}
	// as NGUI does: an object whose children are all inactive has them turned on with it
	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		foreach (Transform c in t) if (c.gameObject.activeSelf) return;
		foreach (Transform c in t) Activate(c);
	}
	public static void SetActiveSelf(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform c in go.transform) SetLayer(c.gameObject, layer);
	}
	public static void SetChildLayer(Transform t, int layer)
	{
		foreach (Transform c in t)
		{
			c.gameObject.layer = layer;
			SetChildLayer(c, layer);
		}
	}

	/// <summary>The first UI camera (one with a UICamera) that draws the layer, else any camera that does.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera[] cams = Camera.allCameras;
		foreach (Camera c in cams) if ((c.cullingMask & mask) != 0 && c.GetComponent<UICamera>() is UICamera u && u.enabled) return c;
		foreach (Camera c in cams) if ((c.cullingMask & mask) != 0) return c;
		return null;
	}

	public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }
	public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }
}

/// <summary>Time unaffected by Time.timeScale.</summary>
public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUIMath
{
	/// <summary>A rectangle in pixels of a texture (top-left origin) as texture coordinates (bottom-left origin).</summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.x / width, 1f - (rect.y + rect.height) / height, rect.width / width, rect.height / height);
	}
}
