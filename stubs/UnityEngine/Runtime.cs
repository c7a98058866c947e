// Stand-in for the Unity engine: time, input, screen, random numbers, the log, the application and assets.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.Now; } }
		public static float deltaTime { get { return Engine.FrameStep; } }
		public static float unscaledTime { get { return (float)Engine.Now; } }
		/// <summary>
		/// In Unity this is wall-clock time; here it is the stepped game time, the same value time
		/// gives.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.Now; } }
	}

	public enum KeyCode
	{
		None,
		Space,
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return key != KeyCode.None && Engine.Key == key;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			// Unity reports a key's release in a later frame; here it is the press frame.
			return GetKeyDown(key);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Random
	{
		private static int _seed;
		private static System.Random _random = new System.Random(0);

		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				_random = new System.Random(value);
			}
		}

		/// <summary>
		/// The upper bound is excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : _random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			// This never reaches max, unlike Unity, whose float Range can return it.
			return min + (float)_random.NextDouble() * (max - min);
		}

		public static float value
		{
			get { return (float)_random.NextDouble(); }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogException(Exception exception)
		{
			// This prints no stack trace, unlike Unity's console.
			Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
		}
	}

	public class AsyncOperation
	{
		internal readonly string Scene;
		public bool allowSceneActivation = true;

		internal AsyncOperation(string scene)
		{
			Scene = scene;
		}

		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static string dataPath { get; set; } = ".";
		public static string bundleIdentifier { get; set; } = "";
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// The scene loads at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name);
		}

		/// <summary>
		/// The scene loads at the end of the first frame in which allowSceneActivation is true.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.PendingLoad = new AsyncOperation(name);
			return Engine.PendingLoad;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Open URL: " + url);
		}

		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			Engine.HasQuit = true;
		}
	}

	public static class Resources
	{
		public static T Load<T>(string name) where T : Object
		{
			return Engine.Asset(name) as T;
		}
	}
}
