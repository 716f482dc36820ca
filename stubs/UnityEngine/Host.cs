// Stand-in for the Unity engine's player loop (not Unity API): the host (example or test) builds scenes and runs simulated frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal class Timer
		{
			public Behaviour owner;
			public string method;
			public double due;
			public float repeat;
			public bool dead;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
		static readonly List<Behaviour> pending = new List<Behaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int depth;

		public static float frameTime = 1f / 30;
		public static bool hasQuit { get; private set; }

		public static void Build(Action build)
		{
			int start = pending.Count;
			depth++;
			build();
			if (--depth > 0) return;
			while (pending.Count > start)
			{
				Behaviour b = pending[start];
				pending.RemoveAt(start);
				Sync(b);
			}
		}

		public static void MakePrefab(GameObject go)
		{
			foreach (GameObject g in go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject))
			{
				g.prefab = true;
				g.sceneHandle = 0;
			}
			components.RemoveAll(c => c.go.prefab);
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / frameTime); n > 0 && !hasQuit; n--) Step();
		}

		static void DestroyDue()
		{
			foreach ((Object obj, double due) d in destroys.ToArray())
				if (d.due <= Time.t + 1e-5)
				{
					destroys.Remove(d);
					DestroyNow(d.obj);
				}
		}

		public static void Step()
		{
			DestroyDue();
			Time.Advance(frameTime);
			Input.NextFrame();
			SceneManager.LoadPending();
			foreach (Behaviour b in Behaviours())
				if (b.live && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			Physics.Triggers();
			foreach (Behaviour b in Behaviours()) if (b.live && b.started) Send(b, "Update");
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.frame < Time.frameCount && !(c.wait is WaitForEndOfFrame) && !(c.wait is Coroutine) && c.until <= Time.t + 1e-5) c.Step();
			foreach (Timer t in invokes.ToArray())
			{
				if (t.dead || t.due > Time.t + 1e-5) continue;
				if (t.repeat > 0) t.due += t.repeat;
				else t.dead = true;
				if (t.owner.destroyed) t.dead = true;
				else Send(t.owner, t.method);
			}
			foreach (Behaviour b in Behaviours())
			{
				if (b is Animator a && a.live) a.Tick();
				if (b is Animation an && an.live) an.Tick();
			}
			foreach (Behaviour b in Behaviours()) if (b.live && b.started) Send(b, "LateUpdate");
			foreach (Coroutine c in routines.ToArray()) if (!c.done && c.wait is WaitForEndOfFrame) c.Step();
			DestroyDue();
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
			routines.RemoveAll(c => c.done);
			invokes.RemoveAll(t => t.dead);
		}

		public static void Quit()
		{
			if (hasQuit) return;
			foreach (Behaviour b in Behaviours()) if (b.awoken && b.go.activeInHierarchy) Send(b, "OnApplicationQuit");
			PlayerPrefs.Save();
			hasQuit = true;
		}

		public static void Pause(bool paused)
		{
			foreach (Behaviour b in Behaviours()) if (b.awoken && b.go.activeInHierarchy) Send(b, "OnApplicationPause", paused);
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			routines.Clear();
			invokes.Clear();
			destroys.Clear();
			pending.Clear();
			depth = 0;
			frameTime = 1f / 30;
			hasQuit = false;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			SceneManager.Reset();
			PlayerPrefs.data = null;
			I2.Loc.LocalizationManager.Reset();
			Application.platform = RuntimePlatform.Android;
			AndroidJavaObject.television = false;
			Application.targetFrameRate = -1;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Screen.width = 1920;
			Screen.height = 1080;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			QualitySettings.level = 2;
			Debug.unityLogger.logEnabled = true;
			Random.InitState(0);
		}

		static IEnumerable<Behaviour> Behaviours() => components.ToArray().OfType<Behaviour>();

		internal static void SyncTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is Behaviour b) Sync(b);
			foreach (Transform t in go.transform.children.ToArray()) SyncTree(t.gameObject);
		}

		internal static void Sync(Behaviour b)
		{
			if (depth > 0)
			{
				pending.Add(b);
				return;
			}
			if (b.destroyed || b.go.prefab) return;
			if (!b.awoken && b.go.activeInHierarchy)
			{
				b.awoken = true;
				Send(b, "Awake");
				if (b.destroyed) return;
			}
			bool active = b.go.activeInHierarchy, on = active && b.m_Enabled && b.awoken;
			if (on != b.live)
			{
				b.live = on;
				Send(b, on ? "OnEnable" : "OnDisable");
			}
			if (!active) StopRoutines(b);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				GameObject[] all = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
				Behaviour[] behaviours = all.SelectMany(g => g.components.OfType<Behaviour>()).ToArray();
				foreach (Behaviour b in behaviours) Disable(b);
				foreach (Behaviour b in behaviours) if (b.awoken) Send(b, "OnDestroy");
				go.transform.parent?.children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					Disable(b);
					if (b.awoken) Send(b, "OnDestroy");
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void Disable(Behaviour b)
		{
			StopRoutines(b);
			if (!b.live) return;
			b.live = false;
			Send(b, "OnDisable");
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
			return methods[(type, name)] = m;
		}

		internal static object Call(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name);
			return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}

		internal static void Send(Component c, string name, object arg = null)
		{
			if (c.destroyed || Method(c.GetType(), name) == null) return;
			try
			{
				if (Call(c, name, arg) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, method);
			routines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopRoutines(Behaviour owner)
		{
			foreach (Coroutine c in routines) if (ReferenceEquals(c.owner, owner)) c.Stop();
		}
	}
}
