/*
 * Holds process-wide state in static fields: named event handlers, a variable store with change
 * handlers, a command table and a lazily made PiApp. RaiseEvent and SetVar call the handlers for a
 * name in the order they were added, over a snapshot, so adding or removing a handler during a
 * call counts only from the next call. Nested classes wrap PlayerPrefs with a save after every
 * write, pass mute state to SoundManager and build a store link.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pi
{
	/// <summary>
	/// Global access point: events, variables, preferences, audio and the application.
	/// </summary>
	public static class G
	{
		public static AdmobPikachu Admob;

		private static PiApp _app;
		private static Dictionary<string, List<Action<PiEvent>>> _eventHandlers = new Dictionary<string, List<Action<PiEvent>>>();
		private static Dictionary<string, object> _vars = new Dictionary<string, object>();
		private static Dictionary<string, List<Action>> _varChangeHandlers = new Dictionary<string, List<Action>>();
		private static Dictionary<string, Action> _commands = new Dictionary<string, Action>
		{
			{ "TriggerExit", Application.Quit }
		};

		public static PiApp App
		{
			get
			{
				// A destroyed PiApp equals null too, so a new one is made.
				if (_app == null)
				{
					GameObject go = new GameObject("PiApp");
					// DontDestroyOnLoad keeps PiApp alive across scene loads, so its registry
					// outlives each scene.
					UnityEngine.Object.DontDestroyOnLoad(go);
					_app = go.AddComponent<PiApp>();
				}
				return _app;
			}
		}

		public static void AddEventHandler(string name, Action<PiEvent> handler)
		{
			Add(_eventHandlers, name, handler);
		}

		public static void RemoveEventHandler(string name, Action<PiEvent> handler)
		{
			Remove(_eventHandlers, name, handler);
		}

		public static void RaiseEvent(string name)
		{
			RaiseEvent(name, null, null);
		}

		public static void RaiseEvent(string name, object sender, object args)
		{
			// Every handler in one raise gets the same PiEvent; the one-argument overload leaves
			// sender and args null.
			PiEvent e = new PiEvent(name, sender, args);
			foreach (Action<PiEvent> handler in Copy(_eventHandlers, name))
				handler(e);
		}

		public static void SetVar(string name, object value)
		{
			// The value is stored before handlers run, so a handler calling GetVar sees it.
			// Handlers run even when the value is unchanged.
			_vars[name] = value;
			foreach (Action handler in Copy(_varChangeHandlers, name))
				handler();
		}

		public static T GetVar<T>(string name)
		{
			object value;
			// A missing name gives default(T), such as 0 for int. A value stored as one type but
			// read as another, such as an int read as float, throws InvalidCastException.
			return _vars.TryGetValue(name, out value) ? (T)value : default(T);
		}

		public static void AddVarChangeHandler(string name, Action handler)
		{
			Add(_varChangeHandlers, name, handler);
		}

		public static void RemoveVarChangeHandler(string name, Action handler)
		{
			Remove(_varChangeHandlers, name, handler);
		}

		public static void Exec(string command)
		{
			// Only TriggerExit is in the table; any other name throws KeyNotFoundException.
			_commands[command]();
		}

		private static void Add<T>(Dictionary<string, List<T>> table, string name, T handler)
		{
			List<T> handlers;
			if (!table.TryGetValue(name, out handlers))
			{
				handlers = new List<T>();
				table[name] = handlers;
			}
			// Duplicates are allowed: a handler added twice runs twice, and each Remove takes out
			// one copy.
			handlers.Add(handler);
		}

		private static void Remove<T>(Dictionary<string, List<T>> table, string name, T handler)
		{
			List<T> handlers;
			// Removing under an unknown name, or a handler not in the list, does nothing.
			if (table.TryGetValue(name, out handlers))
				handlers.Remove(handler);
		}

		// Handlers are run over a copy because several of them remove themselves while running.
		private static T[] Copy<T>(Dictionary<string, List<T>> table, string name)
		{
			List<T> handlers;
			return table.TryGetValue(name, out handlers) ? handlers.ToArray() : new T[0];
		}

		public static class Preference
		{
			public static string GetString(string key, string defaultValue)
			{
				return PlayerPrefs.GetString(key, defaultValue);
			}

			public static void SetString(string key, string value)
			{
				PlayerPrefs.SetString(key, value);
				// Saving after every set keeps the value even if the game is closed abruptly.
				PlayerPrefs.Save();
			}

			public static void DeleteKey(string key)
			{
				PlayerPrefs.DeleteKey(key);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Every Mute call toggles. The state lives in SoundManager, which skips muted sounds.
		/// </summary>
		public static class Audio
		{
			public static bool IsSFXMuted
			{
				get { return SoundManager.SFXMuted; }
			}

			public static bool IsMusicMuted
			{
				get { return SoundManager.MusicMuted; }
			}

			public static bool IsMuted
			{
				// This is false while only one of the two is muted.
				get { return IsSFXMuted && IsMusicMuted; }
			}

			public static void MuteSFX()
			{
				SoundManager.SFXMuted = !SoundManager.SFXMuted;
			}

			public static void MuteMusic()
			{
				SoundManager.MusicMuted = !SoundManager.MusicMuted;
			}

			// Unmutes both only when both are muted; otherwise mutes both.
			public static void Mute()
			{
				bool mute = !IsMuted;
				SoundManager.SFXMuted = mute;
				SoundManager.MusicMuted = mute;
			}
		}

		public static class AppStoreTool
		{
			public static string GetAppUrl()
			{
				return "market://details?id=" + Application.bundleIdentifier;
			}
		}
	}
}
