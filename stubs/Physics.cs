// Stand-in for the Unity engine's physics: box colliders only, as world-aligned boxes around their
// object's position, and rays against them.
namespace UnityEngine {
	public abstract class Collider : Component {
		public bool isTrigger;

		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get { return new Bounds(transform.position + center, size); }
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		/// <summary>
		/// The nearest active non-trigger collider on a layer in the mask, within the distance. A
		/// ray that starts inside a box does not hit it.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = -1) {
			var ray = new Ray(origin, direction);
			hitInfo = new RaycastHit();
			var nearest = distance;
			foreach(var collider in Engine.Active<Collider>()) {
				if(collider.isTrigger || (layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				var box = collider.bounds;
				float near = 0, far = float.PositiveInfinity;
				for(var axis = 0; axis < 3; axis++) {
					var start = Axis(ray.origin, axis);
					var step = Axis(ray.direction, axis);
					var low = Axis(box.center - box.extents, axis);
					var high = Axis(box.center + box.extents, axis);
					if(step == 0) {
						if(start < low || start > high)
							far = -1;
						continue;
					}
					var t1 = (low - start) / step;
					var t2 = (high - start) / step;
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if(near <= far && near > 0 && near <= nearest) {
					nearest = near;
					hitInfo.point = ray.origin + ray.direction * near;
					hitInfo.collider = collider;
				}
			}
			return hitInfo.collider != null;
		}

		static float Axis(Vector3 v, int axis) {
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}
	}
}
