// A small working stand-in for NGUI's layout and scrolling, written for this project (not NGUI's
// code): grids and tables place their active children in rows and columns, a draggable camera keeps
// its position and moves by what is dragged or scrolled. No input device: nothing drags by itself.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool repositionNow;

	void Start() { Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	/// <summary>Places the active children cell by cell, a new line after maxPerLine (0: one line).</summary>
	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in transform.Cast<Transform>().Where(c => c.gameObject.activeSelf))
		{
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z)
				: new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UITable : UIWidgetContainer
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow;

	void Start() { Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	/// <summary>The active children, in order.</summary>
	public List<Transform> GetChildList() { return transform.Cast<Transform>().Where(c => c.gameObject.activeSelf).ToList(); }

	/// <summary>Places the active children left to right, top to bottom, each by its widget's size,
	/// a new row after columns (0: one row).</summary>
	public void Reposition()
	{
		float x = 0, y = 0, rowHeight = 0;
		int col = 0;
		foreach (Transform t in GetChildList())
		{
			UIWidget w = t.GetComponent<UIWidget>();
			Vector2 size = w != null ? w.localSize : Vector2.zero;
			t.localPosition = new Vector3(x + padding.x, y - padding.y, t.localPosition.z);
			x += size.x + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, size.y + padding.y * 2f);
			if (++col >= columns && columns > 0) { col = 0; x = 0; y -= rowHeight; rowHeight = 0; }
		}
	}
}

/// <summary>A camera that scrolls a list: drags and scrolls move it along the axes that scale allows.</summary>
[RequireComponent(typeof(Camera))]
public class UIDraggableCamera : MonoBehaviour
{
	public Vector2 scale = Vector2.one;
	public float scrollWheelFactor;
	public Vector2 currentMomentum = Vector2.zero;
	public bool mPressed;

	void Update()
	{
		if (mPressed || currentMomentum == Vector2.zero) return;
		Move(currentMomentum);
		currentMomentum = Vector2.Lerp(currentMomentum, Vector2.zero, 0.5f);
		if (currentMomentum.sqrMagnitude < 0.0001f) currentMomentum = Vector2.zero;
	}
	void Move(Vector2 delta)
	{
		transform.localPosition -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
	}

	/// <summary>Moves the camera by a drag of delta.</summary>
	public void Drag(Vector2 delta) { Move(delta); }
	/// <summary>A scroll-wheel step: gives the camera momentum along its vertical axis.</summary>
	public void Scroll(float delta) { currentMomentum += new Vector2(0f, delta * scrollWheelFactor); }
	/// <summary>Brings the view back within its content; nothing is laid out on screen here, so
	/// there are no bounds to leave and nothing moves.</summary>
	public bool ConstrainToBounds(bool immediate) { return false; }
}

/// <summary>Hands what is dragged on this object to its draggable camera.</summary>
public class UIDragCamera : MonoBehaviour
{
	[SerializeField] Object mCamera;
	public UIDraggableCamera draggableCamera { get { return mCamera as UIDraggableCamera; } set { mCamera = value; } }
	void Awake() { if (draggableCamera == null) draggableCamera = GetComponentInParent<UIDraggableCamera>(); }
	void OnDrag(Vector2 delta) { if (enabled && draggableCamera != null) draggableCamera.Drag(delta); }
}

public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction { None, Horizontal, Vertical, PressAndHold }
	public Restriction restriction = Restriction.None;
	public bool cloneOnDrag;
	/// <summary>The copy being dragged, while a drag with cloneOnDrag lasts; no input device, so none.</summary>
	public static GameObject CloneObject;
}
