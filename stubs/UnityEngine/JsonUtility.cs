// Stand-in for Unity's UnityEngine.JsonUtility: plain, enough for the game's scripts to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument d = JsonDocument.Parse(json)) Fill(objectToOverwrite, d.RootElement);
		}

		public static T FromJson<T>(string json)
		{
			object o = Activator.CreateInstance(typeof(T), true);
			FromJsonOverwrite(json, o);
			return (T)o;
		}

		public static string ToJson(object obj, bool prettyPrint = false)
		{
			MemoryStream m = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(m, new JsonWriterOptions { Indented = prettyPrint })) Write(w, obj);
			return Encoding.UTF8.GetString(m.ToArray());
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			if (t == null || typeof(Object).IsAssignableFrom(t) && t.Namespace == "UnityEngine") yield break;
			foreach (FieldInfo f in Fields(t.BaseType)) yield return f;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)) yield return f;
		}

		static bool Serializable(Type t) => t.IsArray ? Serializable(t.GetElementType())
			: t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
			: t != typeof(object) && !t.IsInterface && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);

		static void Fill(object o, JsonElement e)
		{
			if (e.ValueKind != JsonValueKind.Object) return;
			foreach (FieldInfo f in Fields(o.GetType()))
				if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(o, Read(f.FieldType, v, f.GetValue(o)));
		}

		static object Read(Type t, JsonElement e, object old)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? old : null;
			string s = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(string)) return s;
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, s) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			if (t.IsArray || t.IsGenericType)
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = t.IsArray ? Array.CreateInstance(et, e.GetArrayLength()) : (IList)Activator.CreateInstance(t);
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray())
				{
					object v = Read(et, item, et.IsValueType ? Activator.CreateInstance(et) : null);
					if (t.IsArray) list[i++] = v; else list.Add(v);
				}
				return list;
			}
			object o = old ?? Activator.CreateInstance(t, true);
			Fill(o, e);
			return o;
		}

		static void Write(Utf8JsonWriter w, object v)
		{
			switch (v)
			{
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case Enum en: w.WriteStringValue(en.ToString()); break;
				case float f: w.WriteNumberValue(f); break;
				case double d: w.WriteNumberValue(d); break;
				case ulong u: w.WriteNumberValue(u); break;
				case IConvertible c when v.GetType().IsPrimitive: w.WriteNumberValue(c.ToInt64(CultureInfo.InvariantCulture)); break;
				case IList list:
					w.WriteStartArray();
					foreach (object item in list) Write(w, item);
					w.WriteEndArray();
					break;
				default:
					w.WriteStartObject();
					foreach (FieldInfo f in Fields(v.GetType()))
					{
						w.WritePropertyName(f.Name);
						Write(w, f.GetValue(v));
					}
					w.WriteEndObject();
					break;
			}
		}
	}
}
