// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour: plain, enough for the game's scripts to run.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}
