// Stand-in for the Unity engine (UnityEngine.Collider, Physics, RaycastHit): axis-aligned boxes, trigger messages and sphere casts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	// A box of the given size centred on the transform's world position, scaled by the world scale, never rotated.
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		internal Vector3 Min { get { return transform.position - Half; } }
		internal Vector3 Max { get { return transform.position + Half; } }
		Vector3 Half {
			get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		// A sphere swept from origin along direction: boxes grown by the radius hit by the ray. Boxes the sphere starts in are hit at distance 0.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity) {
			Vector3 d = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.LiveColliders()) {
				Vector3 r = new Vector3(radius, radius, radius), min = c.Min - r, max = c.Max + r;
				float enter = 0f, exit = maxDistance;
				for (int i = 0; i < 3 && enter <= exit; i++) {
					float o = Axis(origin, i), v = Axis(d, i), lo = Axis(min, i), hi = Axis(max, i);
					if (Math.Abs(v) < 1e-8f) {
						if (o < lo || o > hi) exit = -1f;
						continue;
					}
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter > exit) continue;
				// An overlap at the start gets a point clamped into the box here; Unity returns
				// the zero vector.
				Vector3 at = origin + d * enter, cmin = c.Min, cmax = c.Max;
				Vector3 point = new Vector3(Mathf.Clamp(at.x, cmin.x, cmax.x), Mathf.Clamp(at.y, cmin.y, cmax.y), Mathf.Clamp(at.z, cmin.z, cmax.z));
				hits.Add(new RaycastHit { collider = c, point = point, distance = enter });
			}
			return hits.ToArray();
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	}
}
