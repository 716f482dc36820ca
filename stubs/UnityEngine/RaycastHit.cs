// Stand-in for Unity's UnityEngine.RaycastHit: what Physics.Raycast/SphereCast found.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; set; }
		public Vector3 point { get; set; }
		public Transform transform => collider?.transform;
	}
}
