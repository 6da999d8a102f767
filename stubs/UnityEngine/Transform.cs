// Stand-in for Unity's Transform: parent and children, names and paths, and plain position,
// rotation and scale (local values composed through the parents). Not Unity's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyLocal(Transform t) { localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale; }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			Vector3 pos = position;
			bool wasActive = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this);
			else Engine.Unregister(gameObject);
			_parent = p;
			if (p != null) p.children.Add(this);
			else Engine.Register(gameObject);
			if (worldPositionStays) position = pos;
			if (!wasActive && gameObject.activeInHierarchy) gameObject.Activate();
		}
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }
		public void SetSiblingIndex(int i) { if (_parent == null) return; _parent.children.Remove(this); _parent.children.Insert(System.Math.Min(i, _parent.children.Count), this); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part == "") continue;
				t = part == ".." ? t._parent : t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, d = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public void Translate(Vector3 d) { Translate(d, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(Vector3 d, Space space) { position += space == Space.Self ? TransformDirection(d) : d; }
		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
		}
		/// <summary>
		/// The axis times the angle is used as Euler angles, so (1, 1, 0) with 45 turns 45 degrees
		/// about x and y; Unity turns 45 degrees about that axis.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) { Rotate(axis * angle); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { if (target != null) LookAt(target.position); }
		public void LookAt(Vector3 p) { Vector3 d = p - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d); }
		/// <summary>
		/// The up vector is ignored and LookRotation's default up is used, where Unity turns the
		/// object to face the point with the given up.
		/// </summary>
		public void LookAt(Vector3 p, Vector3 up) { LookAt(p); }
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Plain fields that move nothing, unlike Unity, where they drive the rectangle's position
		/// and size.
		/// </summary>
		public Vector2 sizeDelta, anchoredPosition, anchorMin, anchorMax, pivot;
	}
}
