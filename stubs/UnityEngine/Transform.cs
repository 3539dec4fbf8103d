// Stand-in for the Unity engine's Transform: position, rotation and scale in a parent/child
// hierarchy, with the world/local conversions.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 vPosition = Vector3.zero, vScale = Vector3.one;
		Quaternion qRotation = Quaternion.identity;
		Transform tParent;
		internal List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return vPosition; } set { vPosition = value; } }
		public Quaternion localRotation { get { return qRotation; } set { qRotation = value; } }
		public Vector3 localScale { get { return vScale; } set { vScale = value; } }
		public Vector3 localEulerAngles { get { return qRotation.eulerAngles; } set { qRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return tParent == null ? vPosition : tParent.localToWorldMatrix.MultiplyPoint(vPosition); }
			set { vPosition = tParent == null ? value : tParent.worldToLocalMatrix.MultiplyPoint(value); }
		}
		public Quaternion rotation
		{
			get { return tParent == null ? qRotation : tParent.rotation * qRotation; }
			set { qRotation = tParent == null ? value : Quaternion.Inverse(tParent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Unlike Unity, where lossyScale is public and read off the world matrix, this multiplies
		/// the scales axis by axis and ignores rotation, so under a rotated parent with non-uniform
		/// scale the two can differ.
		/// </summary>
		internal Vector3 lossyScale { get { return tParent == null ? vScale : Vector3.Scale(tParent.lossyScale, vScale); } }

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		internal Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(vPosition, qRotation, vScale);
				return tParent == null ? m : tParent.localToWorldMatrix * m;
			}
		}
		internal Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint(p); }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return tParent; }
			set { SetParent(value); }
		}
		void SetParent(Transform p)
		{
			if (ReferenceEquals(p, tParent) || (p != null && p.IsChildOf(this)))
				return;
			bool bWas = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (tParent != null)
				tParent.children.Remove(this);
			tParent = p;
			if (p != null)
				p.children.Add(this);
			position = pos;
			rotation = rot;
			Vector3 s = p == null ? Vector3.one : p.lossyScale;
			vScale = new Vector3(s.x == 0 ? scale.x : scale.x / s.x, s.y == 0 ? scale.y : scale.y / s.y, s.z == 0 ? scale.z : scale.z / s.z);
			if (bWas != go.activeInHierarchy)
				Host.Activation(go, !bWas);
		}
		public Transform root { get { return tParent == null ? this : tParent.root; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public bool IsChildOf(Transform p) { return ReferenceEquals(this, p) || (tParent != null && tParent.IsChildOf(p)); }

		// A child by name, or by a path "a/b" below this transform (inactive ones too).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		// Turns about the local axes.
		public void Rotate(float xAngle, float yAngle, float zAngle) { qRotation = qRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void Rotate(Vector3 axis, float angle) { qRotation = qRotation * Quaternion.AngleAxis(angle, axis); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		// Moves along the local axes.
		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
		public void LookAt(Vector3 worldPosition)
		{
			if (worldPosition != position)
				rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		// The world box around a local box of this transform (colliders, renderers).
		internal Bounds BoxBounds(Vector3 center, Vector3 size)
		{
			Matrix4x4 m = localToWorldMatrix;
			Bounds b = new Bounds(m.MultiplyPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
		internal void Unlink()
		{
			if (tParent != null)
				tParent.children.Remove(this);
			tParent = null;
		}
	}
}
