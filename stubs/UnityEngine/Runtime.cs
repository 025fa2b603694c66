// Stand-in for the Unity engine (not Unity's code): time, input, screen, application, log and
// player prefs, plus the enums and attributes that the game's scripts name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	// one frame is 1/60 s, scaled by timeScale
	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// The raw deltaTime, with none of the smoothing over frames that Unity applies.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = timeScale / 60f;
			time += deltaTime;
		}
		internal static void Reset()
		{
			time = 0; deltaTime = 0; frameCount = 0; timeScale = 1f;
		}
	}

	// SetKeyUp and mousePosition are set by the caller; keys last one frame
	public static class Input
	{
		static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		// nothing presses a key down here
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static void SetKeyUp(KeyCode key) { s_up.Add(key); }
		internal static void EndFrame() { s_up.Clear(); }
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "bricks-data");
		// the app's cache folder, which is always there
		public static string temporaryCachePath { get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bricks-cache")).FullName; } }

		/// <summary>
		/// Only logs the link, so nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}
		// scenes are not written: the scene's objects go and nothing new is loaded
		public static void LoadLevel(string name)
		{
			Debug.Log("Application.LoadLevel " + name);
			Engine.UnloadScene();
		}
		public static void LoadLevel(int index) { LoadLevel(index.ToString()); }
		/// <summary>
		/// The level is unloaded at once, before the call returns, while Unity loads it over later
		/// frames.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(int index)
		{
			LoadLevel(index);
			return new AsyncOperation();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write("", message); }
		public static void LogWarning(object message) { Engine.Write("Warning: ", message); }
		public static void LogError(object message) { Engine.Write("Error: ", message); }
		// the stack without the reflection frames of the engine's own call
		public static void LogException(Exception e)
		{
			Engine.Write("Exception: ", string.Join("\n", e.ToString().Split('\n').Where(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"))));
		}
	}

	// kept in a file under Application.persistentDataPath, written on each change
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> s_values;
		static string s_path;

		static Dictionary<string, JsonElement> Values()
		{
			string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			if (s_values == null || s_path != path)
			{
				s_path = path;
				s_values = File.Exists(path)
					? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
					: new Dictionary<string, JsonElement>();
			}
			return s_values;
		}
		static void Set(string key, object value)
		{
			Values()[key] = JsonSerializer.SerializeToElement(value);
			Directory.CreateDirectory(Path.GetDirectoryName(s_path));
			File.WriteAllText(s_path, JsonSerializer.Serialize(s_values));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values().TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Values().TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
		public static bool HasKey(string key) { return Values().ContainsKey(key); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4 }
	public enum KeyCode { None = 0, Escape = 27, Q = 113, Home = 278, Menu = 319 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
