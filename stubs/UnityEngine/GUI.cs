// Stand-in for the Unity engine: the immediate-mode GUI calls; GUILayout.Label keeps its text for the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}

	public static class GUILayout
	{
		internal static readonly List<string> Labels = new List<string>();

		public static void Label(string text)
		{
			Labels.Add(text);
		}
	}
}
