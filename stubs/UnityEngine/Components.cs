// Stand-in for the Unity engine: the built-in components the game uses; they hold state and draw nothing.
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>
		/// The first active camera.
		/// </summary>
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.enabled); }
		}

		/// <summary>
		/// Width over height of the camera's rect on the screen, in pixels.
		/// </summary>
		public float aspect
		{
			get { return Screen.width * rect.width / (Screen.height * rect.height); }
		}

		public void DoClear()
		{
		}
	}
}
