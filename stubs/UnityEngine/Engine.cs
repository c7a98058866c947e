// Stand-in for the Unity engine: the player loop, messages, coroutines, scenes and assets. The public
// members here are the host's own calls (not Unity's): register scenes and prefabs, run frames, press keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Game time of one frame; time advances by it, not by the wall clock, so a run repeats.
		/// </summary>
		public const float FrameStep = 1f / 30f;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Routines = new List<Coroutine>();
		internal static readonly List<Invocation> Invokes = new List<Invocation>();
		internal static double Now;
		internal static KeyCode Key;
		internal static AsyncOperation PendingLoad;

		private static readonly List<GameObject> _destroyQueue = new List<GameObject>();
		private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		private static string _pendingScene;
		private static bool _loading;

		internal static int FrameCount { get; private set; }

		public static bool HasQuit { get; internal set; }

		/// <summary>
		/// The labels that GUILayout.Label drew in the last frame.
		/// </summary>
		public static IReadOnlyList<string> GuiLabels
		{
			get { return GUILayout.Labels; }
		}

		internal sealed class Invocation
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Due;
		}

		public static void RegisterScene(string name, Action build)
		{
			_scenes[name] = build;
		}

		/// <summary>
		/// A prefab belongs to no scene: it gets no messages and outlives scene loads.
		/// </summary>
		public static void RegisterPrefab(string name, Func<GameObject> build)
		{
			_loading = true;
			GameObject prefab = build();
			_loading = false;
			foreach (GameObject go in Tree(prefab))
			{
				Objects.Remove(go);
			}
			_assets[name] = prefab;
		}

		internal static Object Asset(string name)
		{
			Object asset;
			return _assets.TryGetValue(name, out asset) ? asset : null;
		}

		/// <summary>
		/// Destroys every object, kept ones too, and sets time back to zero.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in Roots())
			{
				DestroyNow(go);
			}
			Objects.Clear();
			Routines.Clear();
			Invokes.Clear();
			_destroyQueue.Clear();
			GUILayout.Labels.Clear();
			PendingLoad = null;
			_pendingScene = null;
			Now = 0;
			FrameCount = 0;
			Key = KeyCode.None;
			HasQuit = false;
		}

		/// <summary>
		/// Builds a scene at once: what is not kept is destroyed, then the objects of the scene are
		/// made with their fields set, and then each active one gets Awake and OnEnable.
		/// </summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in Roots().Where(go => !go._keepOnLoad))
			{
				DestroyNow(go);
			}
			_loading = true;
			_scenes[name]();
			_loading = false;
			Application.loadedLevelName = name;
			foreach (GameObject go in Roots().Where(go => go.activeInHierarchy))
			{
				Activate(go);
			}
		}

		internal static void RequestLoad(string name)
		{
			_pendingScene = name;
		}

		/// <summary>
		/// One frame: Start of new components, the input, Update, due coroutines and Invokes,
		/// OnGUI, destroys, then a pending scene load.
		/// </summary>
		public static void Frame(Action input = null)
		{
			FrameCount++;
			Now += FrameStep;
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b._started))
			{
				if (Live(behaviour))
				{
					behaviour._started = true;
					Call(behaviour, "Start");
				}
			}
			if (input != null)
			{
				try
				{
					input();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b._started))
			{
				if (Live(behaviour))
				{
					Call(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in Routines.ToArray())
			{
				if (!coroutine.Done && (coroutine.WaitFor != null ? coroutine.WaitFor.Done
					: FrameCount >= coroutine.ResumeFrame && Now >= coroutine.ResumeTime - 1e-4))
				{
					Step(coroutine);
				}
			}
			Routines.RemoveAll(coroutine => coroutine.Done);
			foreach (Invocation invocation in Invokes.Where(i => Now >= i.Due - 1e-4).ToArray())
			{
				Invokes.Remove(invocation);
				if (!invocation.Owner._destroyed)
				{
					Call(invocation.Owner, invocation.Method);
				}
			}
			GUILayout.Labels.Clear();
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b._started))
			{
				if (Live(behaviour))
				{
					Call(behaviour, "OnGUI");
				}
			}
			foreach (GameObject go in _destroyQueue.ToArray())
			{
				DestroyNow(go);
			}
			_destroyQueue.Clear();
			if (PendingLoad != null && PendingLoad.allowSceneActivation)
			{
				_pendingScene = PendingLoad.Scene;
				PendingLoad.isDone = true;
				PendingLoad = null;
			}
			if (_pendingScene != null)
			{
				string scene = _pendingScene;
				_pendingScene = null;
				LoadScene(scene);
			}
			Key = KeyCode.None;
		}

		/// <summary>
		/// A key press for one frame: GetKeyDown and GetKeyUp answer true in it.
		/// </summary>
		public static void Press(KeyCode key)
		{
			Key = key;
			Frame();
		}

		public static void Run(float seconds)
		{
			for (double end = Now + seconds - 1e-4; Now < end && !HasQuit;)
			{
				Frame();
			}
		}

		/// <summary>
		/// Sends a message with its arguments to every component of every active object.
		/// </summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (Component component in Objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.Components.ToArray()))
			{
				Call(component, message, args);
			}
		}

		internal static void Activate(GameObject go)
		{
			if (_loading)
			{
				return;
			}
			foreach (Component component in go.Components.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					return;
				}
				if (!component._awoken)
				{
					component._awoken = true;
					Call(component, "Awake");
				}
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null && behaviour.enabled && !component._enableCalled && go.activeInHierarchy)
				{
					component._enableCalled = true;
					Call(component, "OnEnable");
				}
			}
			foreach (Transform child in go.transform.Children.ToArray())
			{
				if (child.gameObject.activeInHierarchy)
				{
					Activate(child.gameObject);
				}
			}
		}

		/// <summary>
		/// OnDisable to what had OnEnable, and its coroutines stop.
		/// </summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Component component in go.Components.ToArray())
			{
				if (component._enableCalled)
				{
					component._enableCalled = false;
					Call(component, "OnDisable");
				}
				StopRoutines(component);
			}
			foreach (Transform child in go.transform.Children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Deactivate(child.gameObject);
				}
			}
		}

		internal static void DestroyLater(GameObject go)
		{
			if (!_destroyQueue.Contains(go))
			{
				_destroyQueue.Add(go);
			}
		}

		private static void DestroyNow(GameObject go)
		{
			if (go._destroyed)
			{
				return;
			}
			if (go.activeInHierarchy)
			{
				Deactivate(go);
			}
			foreach (GameObject part in Tree(go))
			{
				foreach (Component component in part.Components.ToArray())
				{
					if (component._awoken)
					{
						Call(component, "OnDestroy");
					}
					component._destroyed = true;
					StopRoutines(component);
				}
				part._destroyed = true;
				Objects.Remove(part);
			}
			Transform parent = go.transform.parent;
			if (parent != null)
			{
				parent.Children.Remove(go.transform);
			}
			Invokes.RemoveAll(invocation => invocation.Owner._destroyed);
		}

		internal static void StopRoutines(Component owner)
		{
			foreach (Coroutine coroutine in Routines.Where(c => c.Owner == (object)owner))
			{
				coroutine.Done = true;
			}
		}

		/// <summary>
		/// Runs a coroutine up to its next yield; the yield says when it goes on.
		/// </summary>
		internal static void Step(Coroutine coroutine)
		{
			coroutine.WaitFor = null;
			bool more;
			try
			{
				more = coroutine.Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				coroutine.Done = true;
				return;
			}
			object current = coroutine.Routine.Current;
			coroutine.ResumeFrame = FrameCount + 1;
			coroutine.ResumeTime = 0;
			if (current is WaitForSeconds)
			{
				coroutine.ResumeTime = (float)(Now + ((WaitForSeconds)current).Seconds);
			}
			else if (current is Coroutine)
			{
				coroutine.WaitFor = (Coroutine)current;
			}
		}

		/// <summary>
		/// Calls a message by name: found on the object's own type first, then its bases, public or
		/// not; an overridden virtual one runs its override. Exceptions are logged, as Unity does.
		/// </summary>
		internal static void Call(Component component, string name, params object[] args)
		{
			Type type = component.GetType();
			string key = type.FullName + ":" + name + ":" + args.Length;
			MethodInfo method;
			if (!_methods.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != typeof(Object); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				}
				_methods[key] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(component, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		/// <summary>
		/// Copies a game object with its children and components. Every field is copied, and one that
		/// refers to an object inside the copied hierarchy refers to its copy.
		/// </summary>
		internal static GameObject Copy(GameObject original)
		{
			Dictionary<object, object> copies = new Dictionary<object, object>();
			GameObject copy = CopyTree(original, null, copies);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(pair.Key);
						object mapped;
						field.SetValue(pair.Value, value != null && copies.TryGetValue(value, out mapped) ? mapped : value);
					}
				}
			}
			if (copy.activeInHierarchy)
			{
				Activate(copy);
			}
			return copy;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> copies)
		{
			GameObject go = new GameObject(source.name);
			go._activeSelf = source.activeSelf;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.eulerAngles = source.transform.eulerAngles;
			copies[source] = go;
			copies[source.transform] = go.transform;
			foreach (Component component in source.Components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
				go.Attach(clone);
				copies[component] = clone;
			}
			foreach (Transform child in source.transform.Children)
			{
				CopyTree(child.gameObject, go.transform, copies);
			}
			return go;
		}

		private static IEnumerable<GameObject> Tree(GameObject go)
		{
			return new[] { go }.Concat(go.transform.Children.ToArray().SelectMany(child => Tree(child.gameObject)));
		}

		private static GameObject[] Roots()
		{
			return Objects.Where(go => go.transform.parent == null).ToArray();
		}

		private static MonoBehaviour[] Behaviours()
		{
			return Objects.ToArray().SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToArray();
		}

		private static bool Live(MonoBehaviour behaviour)
		{
			return !behaviour._destroyed && behaviour._awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}
	}
}
