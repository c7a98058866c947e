// Stand-in for the Unity engine: objects, game objects and their life cycle; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool _destroyed;

		/// <summary>
		/// As in Unity, a destroyed object equals null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a._destroyed;
			bool bNull = (object)b == null || b._destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// A component passed here throws an InvalidCastException, whereas Unity would clone its
		/// game object and return the copied component.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return Engine.Copy((GameObject)original);
		}

		/// <summary>
		/// Takes effect at the end of the frame. Only game objects are destroyed by the game.
		/// </summary>
		public static void Destroy(Object obj)
		{
			// A component passed in is left as it is, whereas Unity removes it from its game
			// object.
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Engine.DestroyLater(go);
			}
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject._keepOnLoad = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.Components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		internal bool _keepOnLoad;
		internal bool _activeSelf = true;

		public Transform transform { get; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.Objects.Add(this);
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return _activeSelf && !_destroyed && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if (wasActive != activeInHierarchy)
			{
				if (value)
				{
					Engine.Activate(this);
				}
				else
				{
					Engine.Deactivate(this);
				}
			}
		}

		public T GetComponent<T>() where T : class
		{
			return Components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			if (activeInHierarchy)
			{
				Engine.Activate(this);
			}
			return component;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			Components.Add(component);
		}

		public static GameObject Find(string name)
		{
			// Matches the name only, whereas Unity also takes a path with slashes and walks the
			// hierarchy.
			return Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public void SendMessage(string methodName)
		{
			// A message with no receiver passes silently here, whereas Unity's default logs an
			// error.
			foreach (Component component in Components.ToArray())
			{
				Engine.Call(component, methodName);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool _awoken, _started, _enableCalled;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		/// <summary>
		/// Unity 4's shortcut for GetComponent&lt;Collider&gt;().
		/// </summary>
		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				if (gameObject != null && gameObject.activeInHierarchy && _awoken)
				{
					_enableCalled = value;
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.Routines.Add(coroutine);
			Engine.Step(coroutine);
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			Engine.StopRoutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invokes.Add(new Engine.Invocation { Owner = this, Method = methodName, Due = Time.time + time });
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour Owner;
		internal readonly System.Collections.IEnumerator Routine;
		internal bool Done;
		internal int ResumeFrame;
		internal float ResumeTime;
		internal Coroutine WaitFor;

		internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
		{
			Owner = owner;
			Routine = routine;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
