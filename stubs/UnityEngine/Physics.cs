// Stand-in for Unity's UnityEngine.Physics: ray and sphere casts against collider boxes, trigger enter/exit each Host frame; no forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float[] min = { b.min.x - radius, b.min.y - radius, b.min.z - radius }, max = { b.max.x + radius, b.max.y + radius, b.max.z + radius };
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (dir[i] == 0)
					{
						if (o[i] < min[i] || o[i] > max[i]) exit = float.NegativeInfinity;
						continue;
					}
					float a = (min[i] - o[i]) / dir[i], z = (max[i] - o[i]) / dir[i];
					enter = Math.Max(enter, Math.Min(a, z));
					exit = Math.Min(exit, Math.Max(a, z));
				}
				if (enter > exit || enter < 0 || enter > maxDistance) continue;
				maxDistance = enter;
				hitInfo = new RaycastHit { collider = c, distance = enter, point = origin + d * (enter + radius) };
			}
			return !(hitInfo.collider is null);
		}

		static List<Collider> Colliders() => Host.components.OfType<Collider>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToList();

		internal static void Triggers()
		{
			List<Collider> cols = Colliders();
			Bounds[] boxes = cols.Select(c => c.bounds).ToArray();
			Rigidbody[] bodies = cols.Select(c => c.attachedRigidbody).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				if (bodies[i] is null) continue;
				for (int j = 0; j < cols.Count; j++)
				{
					if (j == i || !(bodies[j] is null) && (j < i || bodies[j] == bodies[i]) || !cols[i].isTrigger && !cols[j].isTrigger) continue;
					Vector3 a0 = boxes[i].min, a1 = boxes[i].max, b0 = boxes[j].min, b1 = boxes[j].max;
					if (a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z)
						now.Add(cols[i].GetInstanceID() < cols[j].GetInstanceID() ? (cols[i], cols[j]) : (cols[j], cols[i]));
				}
			}
			(Collider, Collider)[] exits = pairs.Where(p => !now.Contains(p)).ToArray(), enters = now.Where(p => !pairs.Contains(p)).ToArray();
			pairs = now;
			foreach ((Collider a, Collider b) in exits) Tell(a, b, "OnTriggerExit");
			foreach ((Collider a, Collider b) in enters) Tell(a, b, "OnTriggerEnter");
		}

		static void Tell(Collider a, Collider b, string message)
		{
			Receive(a.gameObject, b, message);
			Receive(b.gameObject, a, message);
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			if (ra != null && ra.gameObject != a.gameObject) Receive(ra.gameObject, b, message);
			if (rb != null && rb.gameObject != b.gameObject) Receive(rb.gameObject, a, message);
		}

		static void Receive(GameObject go, Collider other, string message)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) Host.Send(m, message, other);
		}

		internal static void Reset() { pairs.Clear(); }
	}
}
