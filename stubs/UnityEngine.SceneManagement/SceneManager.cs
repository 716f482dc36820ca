// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: a scene is a builder the host registers (RegisterScene, not Unity API), run at the start of the next Host frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		internal const int Loading = 0, Loaded = 1, Unloaded = 2;
		internal static List<string> names;
		internal static List<int> states;
		internal static int active, ddol, loading;
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<(int, LoadSceneMode)> loads = new List<(int, LoadSceneMode)>();

		static SceneManager() { Reset(); }

		internal static int NewObjectScene => loading != 0 ? loading : active;

		public static void RegisterScene(string name, Action build) { builders[name] = build; }

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			names.Add(sceneName);
			states.Add(Loading);
			loads.Add((names.Count - 1, mode));
		}

		public static Scene GetActiveScene() => new Scene(active);

		public static Scene GetSceneByName(string name)
		{
			for (int i = names.Count - 1; i > 0; i--) if (names[i] == name && states[i] != Unloaded) return new Scene(i);
			return default(Scene);
		}

		internal static void LoadPending()
		{
			(int, LoadSceneMode)[] now = loads.ToArray();
			loads.Clear();
			foreach ((int scene, LoadSceneMode mode) in now)
			{
				if (mode == LoadSceneMode.Single)
				{
					foreach (GameObject go in Host.objects.ToArray())
						if (!go.destroyed && !go.prefab && go.transform.parent is null && go.sceneHandle != ddol) Object.DestroyImmediate(go);
					for (int i = 1; i < states.Count; i++) if (i != ddol && states[i] == Loaded) states[i] = Unloaded;
					active = scene;
				}
				Host.Build(() =>
				{
					loading = scene;
					builders[names[scene]]();
					loading = 0;
				});
				states[scene] = Loaded;
			}
		}

		internal static void Reset()
		{
			names = new List<string> { null, "", "DontDestroyOnLoad" };
			states = new List<int> { Unloaded, Loaded, Loaded };
			active = 1;
			ddol = 2;
			loading = 0;
			builders.Clear();
			loads.Clear();
		}
	}
}
