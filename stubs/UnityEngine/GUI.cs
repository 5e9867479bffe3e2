// Stand-in for the Unity engine: the immediate-mode GUI, which records each draw of the frame in
// Engine.draws instead of rendering it.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white, contentColor = Color.white;
		public static int depth;
		internal static float rotation;
		internal static string focused = "", nextName;

		static void Record(string kind, string text, Rect rect, Color tint, int fontSize)
		{
			Engine.draws.Add(new Draw { kind = kind, text = text, rect = rect, color = tint, fontSize = fontSize, angle = rotation });
		}

		public static void DrawTexture(Rect position, Texture2D image) => Record("DrawTexture", image.name, position, color, 0);

		public static void Box(Rect position, string text) => Record("Box", text, position, contentColor, 0);

		public static void Box(Rect position, string text, GUIStyle style) => Record("Box", text, position, contentColor, style.fontSize);

		public static void Label(Rect position, string text, GUIStyle style) => Record("Label", text, position, contentColor, style.fontSize);

		public static void SetNextControlName(string name) => nextName = name;

		public static string GetNameOfFocusedControl() => focused;

		/// <summary>
		/// A press inside the field focuses it, a press elsewhere unfocuses it; a focused field
		/// takes the typed character, and Backspace deletes the last one.
		/// </summary>
		public static string TextField(Rect position, string text, GUIStyle style)
		{
			string name = nextName ?? "";
			nextName = null;
			if (Input.GetMouseButtonDown(0))
			{
				if (position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					focused = name;
				else if (focused == name)
					focused = "";
			}
			Event e = Event.current;
			if (focused == name && name != "" && e.type == EventType.KeyDown)
			{
				if (e.keyCode == KeyCode.Backspace && text.Length > 0)
					text = text.Substring(0, text.Length - 1);
				else if (e.character >= ' ')
					text += e.character;
			}
			Record("TextField", text, position, contentColor, style.fontSize);
			return text;
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Adds the angle to the recorded rotation and ignores the pivot, whereas Unity rotates
		/// GUI.matrix around pivotPoint.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.rotation += angle;
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
		public bool richText, wordWrap;
	}

	public class GUIStyleState
	{
		public Color textColor = new Color(0, 0, 0);
	}

	public class Event
	{
		public static Event current = new Event();
		public EventType type;
		public KeyCode keyCode;
		public char character;

		public bool isKey => type == EventType.KeyDown;
	}

	public enum EventType
	{
		Repaint, KeyDown
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only three keys, numbered 0 to 2, while in Unity Backspace is 8 and Return is 13.
		/// </summary>
		None, Backspace, Return
	}

	public enum TextAnchor
	{
		UpperLeft, MiddleCenter
	}
}
