// Stand-in for Unity's UnityEngine.Collider: an axis-aligned box in world space (rotation ignored), enough for the game's scripts to run.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		internal abstract Bounds LocalBounds(Vector3 scale);

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, a = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				Bounds b = LocalBounds(a);
				return new Bounds(transform.position + Vector3.Scale(b.center, s), b.size);
			}
		}
	}
}
