// Unity engine stand-in: PlayerPrefs, written through to a file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;
		static string _file;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (_values == null || file != _file)
				{
					_file = file;
					_values = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return _values;
			}
		}

		static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in _values)
				sb.Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(kv.Value)).Append('\n');
			File.WriteAllText(_file, sb.ToString());
		}

		static string Get(string key, char type)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
		}

		static void Set(string key, char type, string value)
		{
			Values[key] = type + value;
			// Every change, and DeleteAll too, rewrites the file at once; Unity keeps changes in
			// memory until PlayerPrefs.Save or quitting.
			Save();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v = Get(key, 's'); return v == null ? defaultValue : v; }
		public static void SetString(string key, string value) { Set(key, 's', value); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		internal static void Forget() { _values = null; }
	}
}
