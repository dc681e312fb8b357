// Stand-in for the Unity engine (UnityEngine): the transform hierarchy and its poses.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Local position, rotation and scale under a parent; world values are composed from the parents.
	/// Non-uniform scale under rotated parents is treated as a diagonal (lossyScale = product of local scales).</summary>
	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position {
			get { return parentT is null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT is null ? lr : parentT.rotation * lr; }
			set { lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 inParent = lp + lr * Vector3.Scale(ls, p);
			return parentT is null ? inParent : parentT.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 inParent = parentT is null ? p : parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(lr) * (inParent - lp);
			return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>A direct child by name (inactive ones too), or a path "a/b".</summary>
		public Transform Find(string n) {
			Transform at = this;
			foreach (string part in n.Split('/')) {
				Transform next = null;
				foreach (Transform child in at.children) if (child.name == part) { next = child; break; }
				if (next is null) return null;
				at = next;
			}
			return at;
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		/// <summary>Appends this to p's children (p null = root); worldPositionStays keeps the world pose.
		/// Moving under an inactive or active parent disables or enables the object's behaviours.</summary>
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p is object && p.destroyed) p = null;
			for (Transform a = p; !(a is null); a = a.parentT) if (ReferenceEquals(a, this)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (!(parentT is null)) Engine.Drop(parentT.children, this);
			parentT = p;
			if (!(p is null)) p.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				if (!(p is null)) {
					Vector3 ps = p.lossyScale;
					ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				}
				else ls = ws;
			}
			if (!destroyed) Engine.UpdateHierarchy(go);
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }
	}

	/// <summary>A Transform whose anchoredPosition is its local x/y (anchors at the parent's pivot).</summary>
	public sealed class RectTransform : Transform {
		public Vector2 anchoredPosition {
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
