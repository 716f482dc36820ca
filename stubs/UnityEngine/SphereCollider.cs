// Stand-in for Unity's UnityEngine.SphereCollider: its bounding box (centre, radius scaled by the largest axis).
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Bounds LocalBounds(Vector3 scale) => new Bounds(center, Vector3.one * (2 * radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z))));
	}
}
