// Stand-in for Unity's UnityEngine.Canvas: plain, enough for the game's scripts to run.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}
}
