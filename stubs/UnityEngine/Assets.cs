// Stand-in for the Unity engine (not Unity's code): assets from the Resources folder, textures,
// materials, WWW for file:// URLs, and the objects a coroutine can yield.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		// Resources/<path>.<ext> beside the program; json, txt and bytes give a TextAsset, png and
		// jpg a Texture2D, wav an AudioClip. A prefab or any asset that isn't there gives null, as in Unity.
		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = path.ToLowerInvariant();
			if (!s_loaded.TryGetValue(key, out Object asset))
			{
				asset = Read(key);
				if (asset != null) s_loaded[key] = asset;
				else Debug.LogWarning("Resources.Load: no asset at " + path);
			}
			// asked for a component type, a prefab gives its root's component, as in Unity
			if (type != null && asset is GameObject prefab && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			return type == null || type.IsInstanceOfType(asset) ? asset : null;
		}

		static Object Read(string key)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) return null;
			foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
			{
				string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
				string ext = Path.GetExtension(rel).ToLowerInvariant();
				if (rel.Substring(0, rel.Length - ext.Length).ToLowerInvariant() != key) continue;
				string name = Path.GetFileNameWithoutExtension(file);
				switch (ext)
				{
					case ".json": case ".txt": case ".bytes":
						return new TextAsset(File.ReadAllBytes(file)) { name = name };
					case ".png": case ".jpg":
						return Texture2D.FromBytes(File.ReadAllBytes(file), name);
					case ".wav":
						return new AudioClip { name = name };
				}
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		// The stand-in's own, for tests: a prefab built in code stands at a path where the art would
		// be. It leaves the scene, as a prefab asset isn't in it, and Instantiate copies it.
		public static void Add(string path, GameObject prefab)
		{
			Engine.Detach(prefab);
			prefab.m_active = true;
			s_loaded[path.ToLowerInvariant()] = prefab;
		}

		internal static void Forget()
		{
			foreach (string key in s_loaded.Where(p => p.Value is GameObject).Select(p => p.Key).ToList()) s_loaded.Remove(key);
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		byte[] m_data = new byte[0];
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// the size is read from a PNG header; nothing is decoded
		internal static Texture2D FromBytes(byte[] data, string name)
		{
			bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			int w = png ? data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19] : 0;
			int h = png ? data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23] : 0;
			return new Texture2D(w, h) { name = name, m_data = data };
		}
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
		// nothing is rendered, so the picture is empty
		public byte[] EncodeToJPG() { return m_data; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
	}

	public class AudioClip : Object { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal Engine.Routine m_routine;
	}

	// scenes and assets load at once here, so an operation is done when it is made
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}

	// file:// URLs are read at once; there is no network here, so any other URL ends with an error
	public class WWW : IDisposable
	{
		readonly byte[] m_bytes = new byte[0];
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW(string url)
		{
			this.url = url;
			if (!url.StartsWith("file://")) { error = "Cannot resolve destination host: " + url; return; }
			string path = Uri.UnescapeDataString(url.Substring("file://".Length));
			if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
			else error = "Couldn't open file " + path;
		}
		public byte[] bytes { get { return m_bytes; } }
		public int size { get { return m_bytes.Length; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public Texture2D texture { get { return error == null ? Texture2D.FromBytes(m_bytes, Path.GetFileNameWithoutExtension(url)) : new Texture2D(8, 8); } }
		public void Dispose() { }
	}
}
