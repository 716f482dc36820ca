// Stand-in for I2 Localization's I2.Loc.LocalizationManager and ScriptLocalization: plain, terms come from Assets/Localization/I2Languages.csv; the chosen language is kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static List<string> s_Languages;
		static Dictionary<string, List<string>> s_Terms;
		static string s_Current;

		public static string CurrentLanguage
		{
			get { return s_Current ?? (s_Current = UnityEngine.PlayerPrefs.GetString("I2 Language", GetAllLanguages()[0])); }
			set { if (GetAllLanguages().Contains(value)) UnityEngine.PlayerPrefs.SetString("I2 Language", s_Current = value); }
		}

		internal static void Reset() { s_Current = null; }

		public static List<string> GetAllLanguages(bool SkipDisabled = true)
		{
			Load();
			return new List<string>(s_Languages);
		}

		public static string GetTranslation(string Term)
		{
			Load();
			List<string> row;
			return s_Terms.TryGetValue(Term, out row) ? row[s_Languages.IndexOf(CurrentLanguage) + 1] : Term;
		}

		static void Load()
		{
			if (s_Terms != null) return;
			string path = Path.Combine(AppContext.BaseDirectory, "Assets", "Localization", "I2Languages.csv");
			for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); !File.Exists(path) && dir != null; dir = dir.Parent)
			{
				path = Path.Combine(dir.FullName, "src", "Assets", "Localization", "I2Languages.csv");
			}
			List<List<string>> rows = ParseCsv(File.ReadAllText(path));
			s_Languages = rows[0].GetRange(1, rows[0].Count - 1);
			s_Terms = new Dictionary<string, List<string>>();
			for (int i = 1; i < rows.Count; i++) s_Terms[rows[i][0]] = rows[i];
		}

		static List<List<string>> ParseCsv(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != '"') field.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
					else quoted = false;
				}
				else if (c == '"') quoted = true;
				else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
				else if (c == '\n')
				{
					row.Add(field.ToString());
					field.Clear();
					rows.Add(row);
					row = new List<string>();
				}
				else if (c != '\r') field.Append(c);
			}
			if (field.Length > 0 || row.Count > 0)
			{
				row.Add(field.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string Term) { return LocalizationManager.GetTranslation(Term); }
	}
}
