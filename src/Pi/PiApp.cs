using System.Collections.Generic;
using UnityEngine;

namespace Pi
{
	/// <summary>
	/// Lives across scenes and keeps the current scene's activities on a stack.
	/// </summary>
	public class PiApp : MonoBehaviour
	{
		private Dictionary<string, PiActivity> _activities = new Dictionary<string, PiActivity>();
		private List<PiActivity> _stack = new List<PiActivity>();
		private PiActivity _firstActivity;

		public PiActivity Top
		{
			get { return _stack.Count > 0 ? _stack[_stack.Count - 1] : null; }
		}

		public void Register(PiActivity activity)
		{
			_activities[activity.gameObject.name] = activity;
			if (activity.IsFirstActivity)
			{
				// A new scene has begun; the old scene's activities are destroyed.
				_stack.Clear();
				_firstActivity = activity;
			}
			else
				activity.gameObject.SetActive(false);
		}

		void Update()
		{
			// Update comes only after the whole scene is built, so every activity has registered.
			if (_firstActivity != null)
			{
				PiActivity activity = _firstActivity;
				_firstActivity = null;
				_stack.Add(activity);
				activity.OnStart();
				activity.OnResume();
			}

			if (Input.GetKeyDown(KeyCode.Escape) && _stack.Count > 0)
				Top.OnBackButton();
		}

		public void PushActivity(string name)
		{
			Top.OnPause();
			PiActivity activity = _activities[name];
			activity.gameObject.SetActive(true);
			_stack.Add(activity);
			activity.OnStart();
			activity.OnResume();
		}

		public void PopActivity()
		{
			PiActivity activity = Top;
			activity.OnPause();
			activity.gameObject.SetActive(false);
			_stack.RemoveAt(_stack.Count - 1);
			Top.OnResume();
		}
	}
}
