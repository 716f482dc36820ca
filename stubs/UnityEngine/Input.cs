// Stand-in for Unity's UnityEngine.Input: state the host sets for the coming frames (PressKey, PressButton, SetAxis, QueueTouches, SetJoystickNames are host members, not Unity API).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<string> next = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();
		static string[] joysticks = new string[0];

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static bool GetButton(string buttonName) => down.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
		public static bool GetKey(KeyCode key) => down.Contains("key " + key);
		public static bool GetKeyDown(KeyCode key) => down.Contains("key " + key);
		public static bool GetKeyUp(KeyCode key) => up.Contains("key " + key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		public static string[] GetJoystickNames() => (string[])joysticks.Clone();

		public static void PressKey(KeyCode key) => next.Add("key " + key);
		public static void PressButton(string buttonName) => next.Add(buttonName);
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		public static void QueueTouches(params Touch[] frameTouches) => touchFrames.Enqueue(frameTouches);
		public static void SetJoystickNames(params string[] names) => joysticks = names;

		internal static void NextFrame()
		{
			up = down;
			down = next;
			next = new HashSet<string>();
			touches = touchFrames.Count > 0 ? touchFrames.Dequeue() : new Touch[0];
		}

		internal static void Reset()
		{
			next.Clear();
			down.Clear();
			up.Clear();
			axes.Clear();
			touchFrames.Clear();
			touches = new Touch[0];
			joysticks = new string[0];
			mousePosition = Vector3.zero;
		}
	}
}
