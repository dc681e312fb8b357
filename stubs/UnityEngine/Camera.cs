// Stand-in for the Unity engine (UnityEngine): the camera and its perspective projection.
using System;

namespace UnityEngine {
	/// <summary>Perspective camera looking along its transform's forward; screen is Screen.width × Screen.height
	/// pixels with (0, 0) at the bottom left.</summary>
	public sealed class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled camera on an active object (in the order they were enabled).</summary>
		public static Camera main { get { return Engine.cameras.Count > 0 ? Engine.cameras[0] : null; } }

		internal override void LiveChanged() {
			if (live) Engine.cameras.Add(this);
			else Engine.Drop(Engine.cameras, this);
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		/// <summary>x, y in pixels; z = depth along the camera's forward.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = c.z * TanHalf;
			if (h == 0) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
			float nx = c.x / (h * aspect), ny = c.y / h;
			return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, c.z);
		}

		/// <summary>position.z = depth along the camera's forward.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
			float h = position.z * TanHalf;
			Vector3 c = new Vector3(nx * h * aspect, ny * h, position.z);
			return transform.position + transform.rotation * c;
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}

		/// <summary>From the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 pos) {
			Vector3 near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
	}
}
