// Stand-in for Unity's UnityEngine.BoxCollider: centre and size, scaled by the transform.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds LocalBounds(Vector3 scale) => new Bounds(center, Vector3.Scale(size, scale));
	}
}
