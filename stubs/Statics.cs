// Stand-in for the Unity engine: GUI, screen, application, saved preferences, input, time and logging.
// GUI does no layout: each OnGUI pass records what it draws as lines of text in FrameLoop.screen, and
// an error line when it leaves layout groups open, as Unity reports a GUI error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name;
	}

	public class GUILayoutOption { }

	public static class GUI
	{
		public static void Label(Rect position, string text) => Draw("label", text, null, position);
		public static void Label(Rect position, string text, GUIStyle style) => Draw("label", text, style, position);
		public static void Label(Rect position, Texture2D image) => Draw("texture", image?.name, null, position);
		public static void DrawTexture(Rect position, Texture2D image) => Draw("texture", image?.name, null, position);
		public static bool Button(Rect position, string text) => Draw("button", text, null, position);

		// A button returns true once, in the pass after the host clicked its text.
		internal static bool Draw(string kind, string content, GUIStyle style, Rect? position)
		{
			if (string.IsNullOrEmpty(content)) return false;
			FrameLoop.screen.Add(kind + " " + content + (style == null ? "" : " (" + style.name + ")")
				+ (position is Rect r ? FormattableString.Invariant($" at {r.x:0.#},{r.y:0.#}") : ""));
			if (kind != "button" || content != FrameLoop.click) return false;
			FrameLoop.click = null;
			return true;
		}
	}

	public static class GUILayout
	{
		internal static int open;
		public static void BeginHorizontal(params GUILayoutOption[] options) => open++;
		public static void EndHorizontal() => open--;
		public static void BeginVertical(params GUILayoutOption[] options) => open++;
		public static void EndVertical() => open--;
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Draw("label", text, style, null);
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Draw("button", text, style, null);
	}

	public static class Screen
	{
		public static int width => 800;
		public static int height => 600;
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, OSXDashboardPlayer, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel { get; internal set; }
		public static int levelCount => FrameLoop.scenes.Count;
		public static void LoadLevel(int index) => FrameLoop.LoadLevel(index);
		public static void Quit() => FrameLoop.running = false;
	}

	// Kept in memory for the run: a missing key reads 0 or "".
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) => values.GetValueOrDefault(key) is int i ? i : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key) => values.GetValueOrDefault(key) as string ?? "";
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	// Axes and buttons read what the host set in FrameLoop.input.
	public static class Input
	{
		public static float GetAxis(string axisName) => FrameLoop.input.GetValueOrDefault(axisName);
		public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => 0.02f;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
