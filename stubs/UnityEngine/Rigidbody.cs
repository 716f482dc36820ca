// Stand-in for Unity's UnityEngine.Rigidbody: marks a body for trigger messages; no forces.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
	}
}
