// Stand-in for Unity's UnityEngine.SceneManagement.Scene: a handle to a scene loaded (or loading) by SceneManager.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly int handle;

		internal Scene(int handle) { this.handle = handle; }

		public string name => SceneManager.names[handle];
		public bool isLoaded => SceneManager.states[handle] == SceneManager.Loaded;
		public bool IsValid() => handle > 0;
	}
}
