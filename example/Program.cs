using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
	public static void Register()
	{
		SceneKit.Reset();
		SceneManager.RegisterScene("Loader", LoaderScene.Build);
		SceneManager.RegisterScene("Overscan", LoaderScene.BuildOverscan);
		SceneManager.RegisterScene("Menu", MenuScene.Build);
		SceneManager.RegisterScene("Game", GameScene.Build);
	}
}

public static class Program
{
	const string Help = "commands: wait S | click NAME [N] | type NAME TEXT | press NAME | release NAME | drag NAME TARGET | key KEY | button NAME | "
		+ "swipe up|down|left|right [S] | tap | move up|down|left|right | submit | axis NAME VALUE | pad on|off | show | quit | ?";

	public static void Main(string[] args)
	{
		int p = Array.IndexOf(args, "--platform");
		AndroidJavaObject.television = p >= 0 && p + 1 < args.Length && args[p + 1] == "AndroidTV";
		if (p >= 0 && p + 1 < args.Length) Application.platform = AndroidJavaObject.television ? RuntimePlatform.Android : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[p + 1]);
		Scenes.Register();
		SceneManager.LoadScene("Loader");
		Host.Run(0.5f);
		Console.WriteLine(Help);
		string line;
		while (!Host.hasQuit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			Console.WriteLine(Run(line.Trim()));
		}
		Host.Quit();
	}

	static readonly Dictionary<string, Vector2> dirs = new Dictionary<string, Vector2> { { "up", Vector2.up }, { "down", Vector2.down }, { "left", Vector2.left }, { "right", Vector2.right } };

	public static string Run(string line)
	{
		string[] a = line.Split(new[] { ' ' }, 2);
		string cmd = a[0].ToLowerInvariant(), arg = a.Length > 1 ? a[1].Trim() : "";
		string result;
		try
		{
			result = Do(cmd, arg);
		}
		catch (Exception e)
		{
			result = "failed: " + (e.InnerException ?? e);
		}
		if (cmd != "wait" && cmd != "show" && cmd != "?") Host.Run(0.1f);
		return result;
	}

	static string Do(string cmd, string arg)
	{
		EventSystem es = EventSystem.current;
		Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
		switch (cmd)
		{
			case "?": return Help;
			case "wait":
				Host.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				return "";
			case "click":
				Selectable s = Find<Selectable>(arg, x => x is Button || x is Toggle);
				if (s == null) return "no active button or toggle '" + arg + "'";
				if (!s.interactable) return Describe(s) + " is not interactable";
				Vector2 at = center + (Vector2)(s.transform.position - s.transform.root.position);
				Input.QueueTouches(new Touch { phase = TouchPhase.Began, position = at, tapCount = 1 });
				Host.Run(Host.frameTime);
				Input.QueueTouches(new Touch { phase = TouchPhase.Ended, position = at, tapCount = 1 });
				return es != null && es.Click(s.gameObject) ? "clicked " + Describe(s) : "click on " + Describe(s) + " did not reach it (input blocked)";
			case "type":
				string[] t = arg.Split(new[] { ' ' }, 2);
				InputField f = Find<InputField>(t[0], x => true);
				Dropdown dd = f == null ? Find<Dropdown>(t[0], x => true) : null;
				if (dd != null && t.Length > 1 && dd.options.FindIndex(o => o.text == t[1]) is int i && i >= 0)
				{
					dd.value = i;
					return "picked " + t[1] + " in " + dd.name;
				}
				if (f == null) return "no active input field or dropdown option '" + arg + "'";
				f.text = t.Length > 1 ? t[1] : "";
				f.onEndEdit.Invoke(f.text);
				return "typed into " + f.name;
			case "press":
			case "release":
				GameObject g = Named(arg);
				if (g == null || es == null) return "no active object '" + arg + "'";
				return (cmd == "press" ? es.PointerDown(g) : es.PointerUp(g)) ? cmd.TrimEnd('e') + "ed " + g.name : g.name + " did not take it";
			case "drag":
				string[] d = arg.Split(' ');
				GameObject from = Named(d[0]), to = d.Length > 1 ? Named(d[1]) : null;
				if (from == null || to == null || es == null) return "no active objects '" + arg + "'";
				return es.Drag(from, to) ? "dropped " + from.name + " on " + to.name : "dragged " + from.name + ", no drop on " + to.name;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				return "";
			case "button":
				Input.PressButton(arg);
				return "";
			case "swipe":
				string[] sw = arg.Split(' ');
				if (!dirs.TryGetValue(sw[0], out Vector2 dir)) return "swipe up|down|left|right [S]";
				Vector2 end = center + dir * Screen.height * 0.2f;
				Input.QueueTouches(new Touch { phase = TouchPhase.Began, position = center });
				Input.QueueTouches(new Touch { phase = TouchPhase.Moved, position = end, deltaPosition = end - center });
				for (float held = sw.Length > 1 ? float.Parse(sw[1], System.Globalization.CultureInfo.InvariantCulture) : 0; held > 0; held -= Host.frameTime)
					Input.QueueTouches(new Touch { phase = TouchPhase.Stationary, position = end });
				Input.QueueTouches(new Touch { phase = TouchPhase.Ended, position = end });
				return "";
			case "tap":
				Input.QueueTouches(new Touch { phase = TouchPhase.Began, position = center, tapCount = 1 });
				Input.QueueTouches(new Touch { phase = TouchPhase.Ended, position = center, tapCount = 1 });
				return "";
			case "move":
				if (es == null) return "no event system";
				es.Move((MoveDirection)Enum.Parse(typeof(MoveDirection), arg, true));
				GameObject sel = es.currentSelectedGameObject;
				Text near = sel?.transform.parent?.GetComponentsInChildren<Text>().FirstOrDefault(x => x.text.Length > 0 && x.GetComponentInParent<Selectable>() == null);
				return "selected: " + (sel == null ? "none" : sel.name + (sel.transform.parent != null ? " in " + sel.transform.parent.name : "") + (near != null ? " \"" + near.text + "\"" : ""));
			case "submit":
				if (es == null || es.currentSelectedGameObject == null) return "nothing selected";
				string submitted = es.currentSelectedGameObject.name;
				es.Submit();
				return "submitted " + submitted;
			case "axis":
				string[] ax = arg.Split(' ');
				Input.SetAxis(ax[0], float.Parse(ax[1], System.Globalization.CultureInfo.InvariantCulture));
				return "";
			case "pad":
				Input.SetJoystickNames(arg == "on" ? new[] { "Gamepad" } : new string[0]);
				return "";
			case "show": return Show();
			case "quit":
				Host.Quit();
				return "quit";
		}
		return "unknown command; " + Help;
	}

	static string Label(Component c)
	{
		Text t = c.GetComponentsInChildren<Text>().FirstOrDefault(x => x.text.Length > 0);
		return t != null ? t.text : "";
	}

	static string Describe(Component c) => c.name + (Label(c).Length > 0 && Label(c) != c.name ? " \"" + Label(c) + "\"" : "");

	static T Find<T>(string name, Func<T, bool> kind) where T : Selectable
	{
		string[] parts = name.Split(' ');
		if (parts.Length > 1 && int.TryParse(parts[parts.Length - 1], out int n))
			return Roots().SelectMany(r => r.GetComponentsInChildren<T>()).Where(kind).Where(OnScreen).Where(x => Named(x, string.Join(" ", parts.Take(parts.Length - 1)))).Skip(n - 1).FirstOrDefault();
		T[] all = Object.FindObjectsOfType<T>().Where(kind).Where(OnScreen).Where(x => Named(x, name)).OrderBy(x => x.GetComponentInParent<UiTutorial>() == null).ToArray();
		return all.FirstOrDefault(x => x.interactable) ?? all.FirstOrDefault();
	}

	static bool Named(Component x, string name) => x.name == name || x.GetComponentsInChildren<Text>().Any(l => l.text == name);

	static bool OnScreen(Component c) => Mathf.Abs(c.transform.position.x - c.transform.root.position.x) <= Screen.width / 2f;

	static GameObject Named(string name) => GameObject.Find(name) ?? Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.text == name)?.gameObject;

	static readonly (string name, Color c)[] colours = { ("red", Color.red), ("green", Color.green), ("blue", Color.blue), ("yellow", Color.yellow),
		("cyan", new Color(0, 1, 1)), ("magenta", new Color(1, 0, 1)), ("white", Color.white), ("gray", Color.gray), ("black", Color.black) };

	static string Colour(Color c) => colours.FirstOrDefault(x => x.c == c).name ?? c.ToString();

	static float Dial(Transform t) => (360 - t.localEulerAngles.z) % 360;

	static IEnumerable<string> MiniGameState(MiniGameManager mgm)
	{
		MiniGame m = mgm.currentMiniGame;
		yield return "mini-game: " + m.minigameType + " difficulty " + mgm.currentDifficulty + "  time " + m.time.ToString("0.0") + " of " + m.timeMax + (m.isActive ? "" : "  (not running)");
		string List<T>(string title, Func<T, string> item) where T : Component
		{
			T[] all = m.GetComponentsInChildren<T>();
			return all.Length > 0 ? "  " + title + ": " + string.Join(", ", all.Select(x => x.name + " " + item(x))) : null;
		}
		IEnumerable<string> lines = new[]
		{
			List<UiFuse>("fuses", f => f.letter + " " + Colour(f.image.color) + (f.isPlugged ? " (plugged)" : "")),
			List<UiFuseSocket>("sockets", x => x.text.text.Length == 0 ? "empty" : x.text.text + " " + Colour(x.image.color) + (x.isPlugged ? " (plugged)" : "")),
			m is UiMiniGameDestroyChip d ? "  screwdriver at x " + d.mainSpace.InverseTransformPoint(d.sdTransform.position).x.ToString("0") : null,
			List<UiSwitch>("chips", x => "at x " + x.transform.localPosition.x.ToString("0") + " " + x.state),
			List<UiVoltageMeter>("meters", x => x.text1.text + " pointer " + Dial(x.pointer).ToString("0") + "°, green " + Dial(x.greenBar).ToString("0") + "°-"
				+ (Dial(x.greenBar) + x.greenBar.GetComponent<Image>().fillAmount * 360).ToString("0") + "°"),
			m is UiMiniGameVoltageStabilization v ? "  stability " + (v.voltageBarPositive.fillAmount * 100).ToString("0") + "%" : null,
			List<UiWire>("wires", x => Colour(x.transform.Find("Wire").GetComponent<Image>().color) + (x.GetComponent<CanvasGroup>().interactable ? "" : " (cut)")),
		};
		foreach (string line in lines.Where(x => x != null)) yield return line;
		UiReward[] rewards = Singleton<UiManager>.Instance.screenMiniGames.containerReward.GetComponentsInChildren<UiReward>();
		if (rewards.Length > 0) yield return "  rewards: " + string.Join(", ", rewards.Select(x => (x.icon.sprite == x.spriteCoins ? "coins " : x.icon.sprite == x.spriteMoney ? "money " : "time ") + x.valueText.text));
	}

	static List<Component> Roots()
	{
		UiManager ui = Singleton<UiManager>.Instance;
		List<Component> roots = new List<Component>();
		if (ui != null)
		{
			if (ui.currentUiScreen != null) roots.Add(ui.currentUiScreen);
			if (ui.menuBar.gameObject.activeInHierarchy && ui.menuBar.GetComponent<CanvasGroup>().alpha > 0) roots.Add(ui.menuBar);
		}
		UiPopUp popUp = Object.FindObjectOfType<UiPopUp>();
		if (popUp != null) roots.Insert(0, popUp);
		if (ui != null && ui.tutorial.transform.Cast<Transform>().Any(t => t.gameObject.activeSelf)) roots.Insert(0, ui.tutorial);
		if (ui == null) roots.AddRange(Object.FindObjectsOfType<Canvas>());
		return roots;
	}

	static string Show()
	{
		List<string> o = new List<string>();
		UiManager ui = Singleton<UiManager>.Instance;
		o.Add(ui != null ? "screen: " + ui.currentScreen : "scene: " + SceneManager.GetActiveScene().name);
		UiPopUp popUp = Object.FindObjectOfType<UiPopUp>();
		o.Add("pop-up: " + (popUp != null ? popUp.GetType().Name : "none"));
		if (ui != null && ui.screenNotificationObject.activeInHierarchy) o.Add("toast: " + ui.screenNotificationText.text);
		string overlays = ui != null ? string.Join(", ", ui.tutorial.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)) : "";
		if (ui != null && Singleton<TutorialManager>.Instance.state != TutorialManager.State.Done) o.Add("tutorial: " + Singleton<TutorialManager>.Instance.state + (overlays.Length > 0 ? ", showing " + overlays : ""));
		List<Component> roots = Roots();
		foreach (Component r in roots)
		{
			o.Add("[" + r.name + "]");
			string texts = string.Join(" | ", r.GetComponentsInChildren<Text>().Where(x => x.text.Length > 0 && x.transform.lossyScale.x != 0 && x.color.a > 0 && OnScreen(x) && x.GetComponentInParent<Selectable>() == null && x.GetComponentInParent<EventTrigger>() == null).Select(x => x.name + "=" + x.text.Replace("\n", " ")));
			if (texts.Length > 0) o.Add("  texts: " + texts);
			string buttons = string.Join(", ", r.GetComponentsInChildren<Selectable>().Where(x => (x is Button || x is Toggle || x is InputField || x is Dropdown) && OnScreen(x)).Select(x => Describe(x) + (x.interactable ? "" : " (off)") + (x is Toggle tg && tg.isOn ? " (on)" : "") + (x.gameObject == EventSystem.current?.currentSelectedGameObject ? " (selected)" : "")
				+ (x is InputField fi ? " [" + fi.text + "]" : x is Dropdown dd && dd.options.Count > 0 ? " [" + dd.options[dd.value].text + "]" : "")));
			if (buttons.Length > 0) o.Add("  buttons: " + buttons);
			string pads = string.Join(", ", r.GetComponentsInChildren<EventTrigger>().Where(x => x.GetComponent<Selectable>() == null).Select(Describe));
			if (pads.Length > 0) o.Add("  press/release: " + pads);
		}
		if (ui != null && ui.currentScreen == UiManager.Screens.MiniGames) o.AddRange(MiniGameState(Singleton<MiniGameManager>.Instance));
		GameSettings gs = Singleton<GameSettings>.Instance;
		if (gs != null) o.Add("coins: " + (int)gs.data.coins + "  money: " + (int)gs.data.money);
		GameMaster gm = Singleton<GameMaster>.Instance;
		if (gm != null && ui != null && ui.currentScreen == UiManager.Screens.Game)
		{
			Vector3 pos = Bounce.instance.transform.position;
			o.Add("run: coins " + gm.coins + "  money " + gm.money + "  health " + gm.health + "  player at x " + pos.x.ToString("0.##") + " z " + pos.z.ToString("0.##"));
			o.AddRange(RunView.Lines());
		}
		return string.Join("\n", o);
	}
}
