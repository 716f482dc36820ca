using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class SceneKit
{
	public static readonly Assembly game = typeof(GameSettings).Assembly;
	static readonly HashSet<Component> applied = new HashSet<Component>(), wired = new HashSet<Component>();
	static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
	{
		{ typeof(Collider), typeof(BoxCollider) }, { typeof(Renderer), typeof(MeshRenderer) }, { typeof(Graphic), typeof(Image) },
		{ typeof(MaskableGraphic), typeof(Image) }, { typeof(Selectable), typeof(Button) }, { typeof(Tween), typeof(TweenAlpha) }
	};
	public static readonly Dictionary<Type, Action<Component>> Prepare = new Dictionary<Type, Action<Component>>();
	const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static bool IsUi(Type t) => t.Namespace == "UnityEngine.UI" || t == typeof(RectTransform) || t == typeof(Canvas) || t == typeof(CanvasGroup) || t.Name.StartsWith("Ui") || t.Name.StartsWith("UI");

	public static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent is RectTransform || components.Any(IsUi)) go.AddComponent<RectTransform>();
		if (parent != null) go.transform.SetParent(parent, false);
		if (parent is RectTransform && go.transform is RectTransform rt) rt.anchoredPosition = new Vector2(0, -100 * rt.GetSiblingIndex());
		foreach (Type t in components) Add(go, t);
		return go;
	}

	public static T Make<T>(string name, Transform parent = null) where T : Component => (T)Add(Make(name, parent), typeof(T));

	public static T Add<T>(GameObject go) where T : Component => (T)Add(go, typeof(T));

	public static Component Add(GameObject go, Type t)
	{
		Component c = go.GetComponent(t) ?? go.AddComponent(t);
		ApplySettings(c);
		return c;
	}

	public static GameObject Prefab(string name, Action<GameObject> build, params Type[] components)
	{
		GameObject go = null;
		Host.Build(() =>
		{
			go = Make(name, null, components);
			build?.Invoke(go);
			Fill(go);
			Wire(go);
			Host.MakePrefab(go);
		});
		return go;
	}

	public static void ApplySettings(Component c)
	{
		if (c.GetType().Assembly != game || !applied.Add(c)) return;
		string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Settings", c.GetType().Name + ".json");
		if (File.Exists(file)) JsonUtility.FromJsonOverwrite(File.ReadAllText(file), c);
	}

	public static void Reset()
	{
		applied.Clear();
		wired.Clear();
	}

	public static bool IsSingleton(Type t)
	{
		for (; t != null; t = t.BaseType) if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Singleton<>)) return true;
		return false;
	}

	static IEnumerable<FieldInfo> Fields(Type t)
	{
		for (; t != null && t.Assembly == game; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(Inst))
				if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
	}

	public static void Fill(GameObject root)
	{
		Queue<(Component c, List<Component> chain)> queue = new Queue<(Component, List<Component>)>();
		HashSet<Component> seen = new HashSet<Component>();
		Action<Transform, List<Component>> scan = (t, chain) =>
		{
			foreach (MonoBehaviour m in t.GetComponentsInChildren<MonoBehaviour>(true))
				if (m.GetType().Assembly == game && seen.Add(m)) queue.Enqueue((m, chain));
		};
		scan(root.transform, new List<Component>());
		while (queue.Count > 0)
		{
			(Component c, List<Component> chain) = queue.Dequeue();
			ApplySettings(c);
			for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
				if (Prepare.TryGetValue(t, out Action<Component> prepare)) prepare(c);
			List<Component> next = new List<Component>(chain) { c };
			foreach (FieldInfo f in Fields(c.GetType()))
				f.SetValue(c, FillValue(f.FieldType, f.Name, f.GetValue(c), c.transform, next, f.IsDefined(typeof(HideInInspector))));
			if (next.Count <= 6) scan(c.transform, next);
		}
	}

	static object FillValue(Type t, string name, object v, Transform owner, List<Component> chain, bool hidden)
	{
		if (t == typeof(string)) return v ?? "";
		if (typeof(Object).IsAssignableFrom(t))
		{
			if (v as Object != null || hidden) return v;
			return Create(t, name, owner, chain);
		}
		if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
		{
			Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			IList list = (IList)v ?? (t.IsArray ? Array.CreateInstance(et, 0) : (IList)Activator.CreateInstance(t));
			if (!hidden)
				for (int i = 0; i < list.Count; i++) list[i] = FillValue(et, name + i, list[i], owner, chain, false);
			return list;
		}
		if (t.Assembly == game && t.IsDefined(typeof(SerializableAttribute)) && !t.IsEnum && !typeof(Delegate).IsAssignableFrom(t))
		{
			v = v ?? Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Fields(t)) f.SetValue(v, FillValue(f.FieldType, f.Name, f.GetValue(v), owner, chain, hidden || f.IsDefined(typeof(HideInInspector))));
			return v;
		}
		if (t == typeof(AnimationCurve) && v == null) return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		return v;
	}

	static Object Create(Type t, string name, Transform owner, List<Component> chain)
	{
		if (t == typeof(Sprite)) return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
		if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
		if (t == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
		if (t == typeof(Shader)) return Shader.Find(name);
		if (t == typeof(AudioClip)) return AudioClip.Create(name, 0.5f);
		bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
		if (t == typeof(GameObject)) return prefab ? Prefab(name, null) : Make(name, owner);
		if (!typeof(Component).IsAssignableFrom(t)) return t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null ? null : (Object)Activator.CreateInstance(t);
		Component ancestor = owner.GetComponents<Component>().FirstOrDefault(c => !(c is Transform) && t.IsInstanceOfType(c) && !chain.Contains(c)) ?? chain.LastOrDefault(t.IsInstanceOfType);
		if (ancestor != null) return ancestor;
		if (IsSingleton(t) || typeof(UiScreen).IsAssignableFrom(t))
		{
			Object found = chain[0].transform.root.GetComponentsInChildren<Component>(true).FirstOrDefault(t.IsInstanceOfType) ?? Object.FindObjectOfType(t);
			if (found != null || IsSingleton(t)) return found;
		}
		if (t.IsAbstract)
		{
			Func<string, string> key = x => string.Join(" ", Words(x).Split(' ').Where(w => w != "ui" && w != "sub"));
			Type named = game.GetTypes().FirstOrDefault(x => t.IsAssignableFrom(x) && !x.IsAbstract && key(x.Name) == key(name));
			if (named == null && !concrete.TryGetValue(t, out named)) return null;
			t = named;
		}
		if (prefab) return Prefab(name, null, t).GetComponent(t);
		if (typeof(Transform).IsAssignableFrom(t)) return Make(name, owner, t == typeof(RectTransform) ? new[] { t } : new Type[0]).transform;
		return Make(name, owner, t).GetComponent(t);
	}

	static readonly string[] controlWords = { "button", "toggle", "input", "field", "dropdown", "object", "go" };

	static string Words(string name)
	{
		string s = name.StartsWith("Execute") ? name.Substring(7) : name.StartsWith("On") && char.IsUpper(name[2]) ? name.Substring(2) : name;
		if (s.EndsWith("EndEdit")) s = s.Substring(0, s.Length - 7);
		IEnumerable<string> words = System.Text.RegularExpressions.Regex.Matches(s, "[A-Z]?[a-z0-9]+|[A-Z]+(?![a-z])").Select(m => m.Value.ToLowerInvariant());
		return string.Join(" ", words.Where(w => !controlWords.Contains(w)).OrderBy(w => w));
	}

	static string Label(string handler)
	{
		string s = handler.StartsWith("ExecuteButton") && handler.Length > 13 ? handler.Substring(13) : handler.StartsWith("Execute") ? handler.Substring(7) : handler;
		return s.EndsWith("EndEdit") ? s.Substring(0, s.Length - 7) : s;
	}

	public static void Wire(GameObject root)
	{
		foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>(true))
			if (m.GetType().Assembly == game && wired.Add(m)) WireComponent(m);
	}

	static bool Takes(MethodInfo h, Type arg) => h.GetParameters().Length == 0 || arg != null && h.GetParameters().Length == 1 && h.GetParameters()[0].ParameterType.IsAssignableFrom(arg);

	static void WireComponent(MonoBehaviour m)
	{
		List<MethodInfo> handlers = new List<MethodInfo>();
		for (Type t = m.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (MethodInfo h in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				if (!h.IsSpecialName && handlers.All(x => x.Name != h.Name) && (h.Name.StartsWith("Execute") || h.Name.StartsWith("On") && char.IsUpper(h.Name[2])
					&& (h.Name.EndsWith("EndEdit") || h.Name.EndsWith("Changed") || h.Name.EndsWith("Press") || h.Name.StartsWith("OnPress") || h.Name == "OnRelease" || h.Name.EndsWith("ButtonDown") || h.Name.EndsWith("ButtonUp"))))
					handlers.Add(h);
		List<EventTrigger> pressed = new List<EventTrigger>();
		Func<string, Type> kindOf = n => n.StartsWith("OnPress") || n.EndsWith("ButtonDown") || n.EndsWith("ButtonUp") || n == "OnRelease" ? typeof(EventTrigger)
			: n.EndsWith("EndEdit") ? typeof(InputField) : n.EndsWith("Changed") ? typeof(Dropdown) : n.Contains("Toggle") ? typeof(Toggle) : typeof(Button);
		Func<string, string[]> ws = x => Words(x).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Func<string, string, bool> within = (field, handler) => Words(field).Length > 0 && Words(field).Split(' ').All(Words(handler).Split(' ').Contains);
		foreach (MethodInfo h in handlers.OrderBy(x => x.Name == "OnRelease"))
		{
			string n = h.Name;
			bool down = n.StartsWith("OnPress") || n.EndsWith("ButtonDown"), up = n.EndsWith("ButtonUp") || n == "OnRelease";
			Type kind = kindOf(n);
			Type arg = kind == typeof(EventTrigger) ? typeof(BaseEventData) : kind == typeof(InputField) ? typeof(string) : kind == typeof(Dropdown) ? typeof(int) : kind == typeof(Toggle) ? typeof(bool) : null;
			if (!Takes(h, arg)) continue;
			if (n == "OnRelease" && pressed.Count > 0)
			{
				foreach (EventTrigger et in pressed) Trigger(et, EventTriggerType.PointerUp, m, n);
				continue;
			}
			Component control = null;
			if (kind != typeof(EventTrigger))
			{
				control = Fields(m.GetType()).Where(f => (f.FieldType == kind || kind == typeof(Button) && f.FieldType == typeof(Toggle)) && (Words(f.Name) == Words(n) || within(f.Name, n) && handlers.Count(x => within(f.Name, x.Name)) == 1))
					.OrderBy(f => f.FieldType != kind).ThenBy(f => Words(f.Name) != Words(n)).Select(f => f.GetValue(m) as Component).FirstOrDefault(c => c != null)
					?? Fields(m.GetType()).Where(f => f.FieldType == kind && ws(n).All(ws(f.Name).Contains) && handlers.All(x => x == h || kindOf(x.Name) != kind
						|| !ws(x.Name).All(ws(f.Name).Contains) || ws(x.Name).Length < ws(n).Length)).Select(f => f.GetValue(m) as Component).FirstOrDefault(c => c != null);
			}
			if (control == null)
			{
				string stem = n.EndsWith("ButtonUp") ? n.Substring(0, n.Length - 2) : n.EndsWith("ButtonDown") ? n.Substring(0, n.Length - 4) : n;
				Transform existing = m.transform.Find(stem) ?? m.transform.Find(n), holder = Fields(m.GetType())
					.Where(f => (f.FieldType == typeof(GameObject) || typeof(Transform).IsAssignableFrom(f.FieldType)) && (Words(f.Name) == Words(n) || within(f.Name, n) && handlers.Count(x => within(f.Name, x.Name)) == 1))
					.OrderBy(f => Words(f.Name) != Words(n))
					.Select(f => (f.GetValue(m) as GameObject)?.transform ?? f.GetValue(m) as Transform).FirstOrDefault(x => x != null);
				control = existing != null ? Add(existing.gameObject, kind) : holder?.GetComponent(kind);
				if (control == null)
				{
					control = Make(stem, holder ?? m.transform, kind).GetComponent(kind);
					if (holder != null) control.transform.SetSiblingIndex(0);
				}
			}
			if (control.GetComponentInChildren<Text>(true) == null) Make<Text>("Label", control.transform).text = Label(kind == typeof(EventTrigger) ? control.name : n);
			switch (control)
			{
				case Button b: b.onClick.AddPersistentListener(m, n); break;
				case Toggle tg when kind == typeof(Toggle) && h.GetParameters().Length == 0: Trigger(Add<EventTrigger>(tg.gameObject), EventTriggerType.PointerClick, m, n); break;
				case Toggle tg: tg.onValueChanged.AddPersistentListener(m, n); break;
				case InputField f: f.onEndEdit.AddPersistentListener(m, n); break;
				case Dropdown d: d.onValueChanged.AddPersistentListener(m, n); break;
				case EventTrigger et:
					Trigger(et, up ? EventTriggerType.PointerUp : EventTriggerType.PointerDown, m, n);
					if (n.StartsWith("OnPress")) pressed.Add(et);
					break;
			}
		}
	}

	static void Trigger(EventTrigger et, EventTriggerType type, Object target, string method)
	{
		EventTrigger.Entry e = new EventTrigger.Entry { eventID = type };
		e.callback.AddPersistentListener(target, method);
		et.triggers.Add(e);
	}

	public static AnimatorController ScreenController() => new AnimatorController("Idle").AddState("Idle").AddState("Shown")
		.AddState("Hidden", 0.3f, "Idle", (0.3f, "AnimationDeactivated")).AddTransition("Visible", true, "Shown").AddTransition("Visible", false, "Hidden", "Shown");

	public static Animator Animate(GameObject go, AnimatorController controller, bool unscaled = false)
	{
		Animator a = Add<Animator>(go);
		a.runtimeAnimatorController = controller;
		if (unscaled) a.updateMode = AnimatorUpdateMode.UnscaledTime;
		return a;
	}

	public static AnimatorController Triggers(string entry, float length, params string[] triggers)
	{
		AnimatorController c = new AnimatorController(entry).AddState(entry);
		foreach (string t in triggers)
		{
			c.AddState(t, length, entry);
			c.AddTrigger(t, t);
		}
		return c;
	}
}
