// Unity engine stand-in: Resources.Load from the Resources folder beside the program, and TextAsset.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] _bytes;

		internal TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { _bytes = bytes; }

		public string text { get { return Encoding.UTF8.GetString(_bytes); } }
		public byte[] bytes { get { return _bytes; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] TextExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml", ".fnt" };

		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string stem = Path.GetFileName(path);
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, stem + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != stem || file.EndsWith(".meta"))
					continue;
				string ext = Path.GetExtension(file).ToLowerInvariant();
				Object asset;
				if (Array.IndexOf(TextExtensions, ext) >= 0)
					asset = new TextAsset(File.ReadAllBytes(file));
				else
					asset = Blank(ext);
				if (asset != null)
					asset._name = stem;
				return asset;
			}
			return null;
		}

		/// <summary>
		/// Makes an object of the type matched to the extension through Engine.NewAsset without
		/// reading the file; Unity loads the asset's content.
		/// </summary>
		static Object Blank(string ext)
		{
			string type;
			switch (ext)
			{
				case ".ttf": case ".otf": type = "UnityEngine.Font"; break;
				case ".wav": case ".mp3": case ".ogg": type = "UnityEngine.AudioClip"; break;
				case ".controller": type = "UnityEngine.RuntimeAnimatorController"; break;
				case ".png": case ".jpg": case ".psd": type = "UnityEngine.Texture2D"; break;
				default: return null;
			}
			Type t = typeof(Object).Assembly.GetType(type);
			return t == null ? null : Engine.NewAsset(t);
		}
	}
}
