// Stand-in for Unity's immediate-mode GUI: UnityEngine.Event, EventType and GUILayout (plain .NET
// replacement; there is no window, so nothing is drawn). The engine calls OnGUI once for each event of the
// frame (Engine.RunGUI): a KeyDown per typed character (Engine.Type), a KeyDown per key that went down,
// then a Repaint. The one text field has the keyboard focus and takes the typed characters.
namespace UnityEngine
{
	public enum EventType { KeyDown = 4, Repaint = 7 }

	public class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; internal set; }
		public KeyCode keyCode { get; internal set; }
		public char character { get; internal set; }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }

		/// <summary>The scroll position back (no content is measured, so it stays where it is).</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static void EndScrollView() { }

		public static void Label(string text) { }

		/// <summary>The text with the character of this KeyDown event added.</summary>
		public static string TextField(string text)
		{
			Event e = Event.current;
			return e.type == EventType.KeyDown && e.character != '\0' ? text + e.character : text;
		}
	}
}
