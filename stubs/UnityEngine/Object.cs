// Stand-in for Unity's UnityEngine.Object: plain (fake null once destroyed, Unity-style Instantiate copy), enough for the game's scripts to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string m_Name;
		internal bool destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.m_Name : m_Name; }
			set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
		}

		public int GetInstanceID() => id;
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => (o == null || o is Object) && this == (o as Object);
		public override int GetHashCode() => id;

		static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj, float t = 0f) { if (!(obj is null)) Host.destroys.Add((obj, Time.t + t)); }
		public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.transform.root.gameObject.sceneHandle = UnityEngine.SceneManagement.SceneManager.ddol;
		}

		static IEnumerable<Object> Live()
		{
			foreach (GameObject g in Host.objects.ToArray())
			{
				if (g.destroyed || g.prefab || !g.activeInHierarchy) continue;
				yield return g;
				foreach (Component c in g.components) yield return c;
			}
		}

		public static T FindObjectOfType<T>() where T : Object => Live().OfType<T>().FirstOrDefault();
		public static Object FindObjectOfType(Type type) => Live().FirstOrDefault(type.IsInstanceOfType);
		public static T[] FindObjectsOfType<T>() where T : Object => Live().OfType<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type) => Live().Where(type.IsInstanceOfType).ToArray();

		public static Object Instantiate(Object original) => Clone(original, null, true, null, default);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, default);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, false, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate(original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.id = ++nextId;
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Host.Build(() =>
			{
				Transform root = CloneTree(src, map, parent);
				foreach (KeyValuePair<Object, Object> p in map)
					if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, c.GetType(), map);
				root.gameObject.name = src.name + "(Clone)";
				if (worldStays)
				{
					root.position = src.transform.position;
					root.rotation = src.transform.rotation;
				}
				if (position != null)
				{
					root.position = position.Value;
					root.rotation = rotation;
				}
			});
			return map[original];
		}

		static Transform CloneTree(GameObject s, Dictionary<Object, Object> map, Transform parent)
		{
			GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.activeSelf };
			map[s] = g;
			if (s.transform is RectTransform) g.AddComponent<RectTransform>();
			g.transform.CopyFrom(s.transform);
			map[s.transform] = g.transform;
			if (parent != null) g.transform.SetParent(parent, false);
			foreach (Component c in s.components.ToArray())
			{
				if (c is Transform) continue;
				Component n = g.AddComponent(c.GetType());
				map[c] = n;
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
			}
			foreach (Transform child in s.transform.children.ToArray()) CloneTree(child.gameObject, map, g.transform);
			return g.transform;
		}

		static bool IsEngine(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

		static void CopyFields(object src, object dst, Type t, Dictionary<Object, Object> map)
		{
			for (; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || IsEngine(t) || f.IsDefined(typeof(SerializeField), false)))
						f.SetValue(dst, Copy(f.GetValue(src), map));
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string) return v;
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Copy(e, map));
				return n;
			}
			if (t.IsPrimitive || t.IsEnum || !t.IsDefined(typeof(SerializableAttribute), false) || t.FullName.StartsWith("System.")) return v;
			object copy = t.IsValueType ? v : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, t, map);
			return copy;
		}
	}
}
