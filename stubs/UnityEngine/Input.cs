// Stand-in for the Unity engine's Input, Camera and Collider: the host sets the mouse and keys,
// the camera maps screen points to an orthographic world, and a collider is a box to raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		private static bool mouseHeld, mouseHeldBefore;
		private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		/// <summary>
		/// True in the first frame the button is held.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseHeld && !mouseHeldBefore;
		}

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key);
		}

		/// <summary>
		/// The host holds or lets go of the left button at a screen point.
		/// </summary>
		public static void SetMouse(bool held, Vector3 screenPosition)
		{
			mouseHeld = held;
			mousePosition = screenPosition;
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
				keysHeld.Add(key);
			else
				keysHeld.Remove(key);
		}

		internal static void EndFrame()
		{
			mouseHeldBefore = mouseHeld;
		}

		internal static void Clear()
		{
			mouseHeld = mouseHeldBefore = false;
			mousePosition = Vector3.zero;
			keysHeld.Clear();
		}
	}

	/// <summary>
	/// An orthographic camera looking along +z; its screen is pixelWidth by pixelHeight.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public int pixelWidth = 640;
		public int pixelHeight = 960;

		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

		private float UnitsPerPixel { get { return 2f * orthographicSize / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (w.y - c.y) / UnitsPerPixel + pixelHeight / 2f, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = ScreenToWorldPoint(p);
			origin.z = transform.position.z;
			return new Ray(origin, new Vector3(0, 0, 1));
		}
	}

	/// <summary>
	/// A box of the given size (scaled with its object) around its transform, moved by center.
	/// </summary>
	public class Collider : Behaviour
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 s = transform.lossyScale;
			Vector3 mid = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] m = { mid.x, mid.y, mid.z }, h = { Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2 };
			float near = 0, far = maxDistance;
			for (int i = 0; i < 3; i++) {
				if (d[i] == 0) {
					if (Math.Abs(o[i] - m[i]) > h[i])
						return false;
					continue;
				}
				float t1 = (m[i] - h[i] - o[i]) / d[i], t2 = (m[i] + h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			hitInfo.distance = near;
			hitInfo.point = ray.origin + ray.direction * near;
			return true;
		}
	}
}
