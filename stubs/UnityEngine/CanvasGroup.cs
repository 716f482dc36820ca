// Stand-in for Unity's UnityEngine.CanvasGroup: plain, enough for the game's scripts to run.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
