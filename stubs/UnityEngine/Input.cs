// Stand-in for Unity's input and immediate-mode GUI: Input reads the host's keys, touches and
// gyro; GUI and GUILayout draw nothing, and a button is pressed when the host's click lies in it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Space = 32,
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Gyroscope
	{
		public Quaternion attitude { get; set; } = Quaternion.identity;
	}

	public static class Input
	{
		static readonly Gyroscope gyroscope = new Gyroscope();

		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
		public static Touch[] touches { get { return (Touch[])Host.touches.Clone(); } }
		public static int touchCount { get { return Host.touches.Length; } }
		public static Gyroscope gyro { get { return gyroscope; } }
	}

	public sealed class GUILayoutOption
	{
		internal readonly float height;

		internal GUILayoutOption(float height)
		{
			this.height = height;
		}
	}

	public class GUISkin : Object
	{
	}

	public static class GUI
	{
		/// <summary>True once per click, for the first button drawn under it.</summary>
		internal static bool Pressed(Rect position)
		{
			if (Host.click == null || !position.Contains(Host.click.Value)) return false;
			Host.click = null;
			return true;
		}

		public static bool Button(Rect position, string text) { return Pressed(position); }
		public static bool Button(Rect position, Texture image) { return Pressed(position); }
		public static void Label(Rect position, Texture image) { }
	}

	/// <summary>Lays buttons out top to bottom inside the current area.</summary>
	public static class GUILayout
	{
		static readonly Stack<Rect> areas = new Stack<Rect>();

		public static void BeginArea(Rect screenRect) { areas.Push(screenRect); }
		public static void EndArea() { areas.Pop(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(height); }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Rect area = areas.Count > 0 ? areas.Pop() : new Rect(0, 0, Screen.width, Screen.height);
			float height = options.Length > 0 ? options[0].height : 20;
			areas.Push(new Rect(area.x, area.y + height, area.width, area.height - height));
			return GUI.Pressed(new Rect(area.x, area.y, area.width, height));
		}
	}
}
