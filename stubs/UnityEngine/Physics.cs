// Stands in for Unity's engine (UnityEngine): colliders, raycasts and the orthographic camera.
// Rays are tested for real against the scene's active, enabled Box, Sphere and Capsule colliders in
// world space.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Ray {
		Vector3 o, d;

		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }

		public Vector3 origin { get { return o; } set { o = value; } }
		public Vector3 direction { get { return d; } set { d = value.normalized; } }
		public Vector3 GetPoint(float distance) { return o + d * distance; }
		public override string ToString() { return string.Format("Origin: {0}, Dir: {1}", o, d); }
	}

	public struct RaycastHit {
		internal Collider c;
		internal Vector3 p;
		internal float dist;

		public Collider collider { get { return c; } }
		public Vector3 point { get { return p; } }
		public float distance { get { return dist; } }
		/// <summary>
		/// Always the collider's own transform in this stub; Unity gives the attached Rigidbody's
		/// transform when there is one.
		/// </summary>
		public Transform transform { get { return c == null ? null : c.transform; } }
	}

	public class Collider : Component {
		public bool enabled = true;

		// Distance along the ray (direction of unit length) to where it enters the collider, or -1.
		// A ray that starts inside does not hit it, as in Unity.
		internal virtual float Hit(Ray ray) { return -1f; }

		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

		internal static float Sphere(Ray ray, Vector3 c, float r) {
			Vector3 m = ray.origin - c;
			float b = Vector3.Dot(m, ray.direction), cc = Vector3.Dot(m, m) - r * r;
			if (cc <= 0) return -1f;
			float disc = b * b - cc;
			if (b > 0 || disc < 0) return -1f;
			return -b - (float)Math.Sqrt(disc);
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override float Hit(Ray ray) {
			Transform t = transform;
			Quaternion inv = Quaternion.Inverse(t.rotation);
			Vector3 o = inv * (ray.origin - t.TransformPoint(center)), d = inv * ray.direction;
			Vector3 h = Vector3.Scale(size * 0.5f, Abs(t.lossyScale));
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float oi = i == 0 ? o.x : (i == 1 ? o.y : o.z);
				float di = i == 0 ? d.x : (i == 1 ? d.y : d.z);
				float hi = i == 0 ? h.x : (i == 1 ? h.y : h.z);
				if (Math.Abs(di) < 1e-9f) {
					if (oi < -hi || oi > hi) return -1f;
					continue;
				}
				float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return -1f;
			}
			return tmin > 0 ? tmin : -1f;
		}

		internal override Bounds WorldBounds() {
			Transform t = transform;
			Vector3 h = Vector3.Scale(size * 0.5f, Abs(t.lossyScale));
			Quaternion r = t.rotation;
			Vector3 e = Abs(r * new Vector3(h.x, 0, 0)) + Abs(r * new Vector3(0, h.y, 0)) + Abs(r * new Vector3(0, 0, h.z));
			return new Bounds(t.TransformPoint(center), e * 2f);
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		float WorldRadius() {
			Vector3 s = Abs(transform.lossyScale);
			return radius * Math.Max(s.x, Math.Max(s.y, s.z));
		}
		internal override float Hit(Ray ray) { return Sphere(ray, transform.TransformPoint(center), WorldRadius()); }
		internal override Bounds WorldBounds() {
			float r = WorldRadius();
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
		}
	}

	public class CapsuleCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;		// 0: x, 1: y, 2: z

		// The segment between the two sphere centres, and the radius, in world space.
		void World(out Vector3 a, out Vector3 b, out float r) {
			Transform t = transform;
			Vector3 s = Abs(t.lossyScale);
			float along = direction == 0 ? s.x : (direction == 1 ? s.y : s.z);
			float across = direction == 0 ? Math.Max(s.y, s.z) : (direction == 1 ? Math.Max(s.x, s.z) : Math.Max(s.x, s.y));
			r = radius * across;
			float half = Math.Max(height * along * 0.5f - r, 0f);
			Vector3 axis = t.rotation * (direction == 0 ? Vector3.right : (direction == 1 ? Vector3.up : Vector3.forward));
			Vector3 c = t.TransformPoint(center);
			a = c - axis * half;
			b = c + axis * half;
		}

		internal override float Hit(Ray ray) {
			Vector3 a, b;
			float r;
			World(out a, out b, out r);
			Vector3 ab = b - a, ao = ray.origin - a, d = ray.direction;
			float len2 = ab.sqrMagnitude;
			// Inside: no hit.
			float u0 = len2 > 0 ? Mathf.Clamp01(Vector3.Dot(ao, ab) / len2) : 0f;
			if ((a + ab * u0 - ray.origin).sqrMagnitude <= r * r) return -1f;
			float best = -1f;
			if (len2 > 0) {
				// The cylinder's side: points whose distance from the axis line is r.
				Vector3 n = ab / (float)Math.Sqrt(len2);
				Vector3 dp = d - n * Vector3.Dot(d, n), op = ao - n * Vector3.Dot(ao, n);
				float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(dp, op), qc = Vector3.Dot(op, op) - r * r;
				float disc = qb * qb - 4f * qa * qc;
				if (qa > 1e-12f && disc >= 0) {
					float t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
					float u = Vector3.Dot(ao + d * t, n);
					if (t > 0 && u >= 0 && u * u <= len2) best = t;
				}
			}
			float ta = Sphere(ray, a, r), tb = Sphere(ray, b, r);
			if (ta > 0 && (best < 0 || ta < best)) best = ta;
			if (tb > 0 && (best < 0 || tb < best)) best = tb;
			return best;
		}

		internal override Bounds WorldBounds() {
			Vector3 a, b;
			float r;
			World(out a, out b, out r);
			Vector3 rr = new Vector3(r, r, r);
			Vector3 lo = new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)) - rr;
			Vector3 hi = new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)) + rr;
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit hit;
			return Raycast(ray, out hit, distance, layerMask);
		}

		// The nearest collider the ray enters within distance, on a layer of the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject go in Runtime.Scene()) {
				if (go.destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					Collider col = c as Collider;
					if (col == null || !col.enabled || col.destroyed) continue;
					float t = col.Hit(ray);
					if (t < 0 || t > distance || (found && t >= hitInfo.dist)) continue;
					found = true;
					hitInfo.c = col;
					hitInfo.dist = t;
					hitInfo.p = ray.GetPoint(t);
				}
			}
			return found;
		}
	}

	// Orthographic: the view is orthographicSize high on each side of the centre, aspect wide.
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		float fixedAspect = -1f;

		public float aspect {
			get { return fixedAspect > 0 ? fixedAspect : (float)Screen.width / Screen.height; }
			set { fixedAspect = value; }
		}

		public static Camera main {
			get {
				foreach (Camera c in allCameras)
					if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera[] allCameras {
			get {
				List<Camera> l = new List<Camera>();
				foreach (GameObject go in Runtime.Scene())
					if (!go.destroyed && go.activeInHierarchy)
						foreach (Component c in go.components)
							if (c is Camera && ((Camera)c).enabled && !c.destroyed) l.Add((Camera)c);
				return l.ToArray();
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 local = new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
