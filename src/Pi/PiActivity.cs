/*
 * Models a screen as an activity that registers itself with the shared PiApp on Awake and shows
 * fragments, the child panels held in an attached list. A fragment is shown by activating its
 * object and calling OnAttach, and hidden by deactivating it. A FragmentTransaction batches
 * removals and then additions, and once put on the back stack, PopBackStack reverses it. The back
 * button goes to every attached fragment.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pi
{
	/// <summary>
	/// A screen of the scene, driven by PiApp. Start and Update are left to subclasses.
	/// </summary>
	public class PiActivity : MonoBehaviour
	{
		public GameObject MainObject;
		public bool IsFirstActivity;
		public List<PiMonoFragment> Fragments = new List<PiMonoFragment>();
		public PiMonoFragment StartFragment;

		private List<PiMonoFragment> _attached = new List<PiMonoFragment>();
		private Stack<FragmentTransaction> _backStack = new Stack<FragmentTransaction>();

		public virtual void Awake()
		{
			G.App.Register(this);
			foreach (PiMonoFragment f in Fragments)
				f.gameObject.SetActive(false);
		}

		public virtual void OnEnable()
		{
		}

		public virtual void OnDisable()
		{
		}

		public virtual void OnStart()
		{
			if (StartFragment != null)
				AddFragment(StartFragment);
		}

		public virtual void OnResume()
		{
		}

		public virtual void OnPause()
		{
		}

		public virtual void OnBackButton()
		{
			// The loop runs over a copy, so a fragment that adds or removes fragments from
			// OnBackButton does not break it.
			foreach (PiMonoFragment f in _attached.ToArray())
				f.OnBackButton();
		}

		public void AddFragment(PiMonoFragment f)
		{
			f.Activity = this;
			f.gameObject.SetActive(true);
			// The Contains check keeps the list free of duplicates, yet OnAttach still runs on
			// every add, re-adds included.
			if (!_attached.Contains(f))
				_attached.Add(f);
			f.OnAttach();
		}

		public void RemoveFragment(PiMonoFragment f)
		{
			_attached.Remove(f);
			f.gameObject.SetActive(false);
		}

		public PiMonoFragment GetFragment(string name)
		{
			return Fragments.Find(f => f.gameObject.name == name);
		}

		public FragmentTransaction StartTransaction()
		{
			return new FragmentTransaction(this);
		}

		public void PopBackStack()
		{
			// Popping an empty back stack throws InvalidOperationException.
			_backStack.Pop().Undo();
		}

		public class FragmentTransaction
		{
			private PiActivity _activity;
			private List<PiMonoFragment> _removed = new List<PiMonoFragment>();
			private List<PiMonoFragment> _added = new List<PiMonoFragment>();
			private bool _addToBackStack;

			internal FragmentTransaction(PiActivity activity)
			{
				_activity = activity;
			}

			public void Remove(PiMonoFragment f)
			{
				_removed.Add(f);
			}

			public void Add(PiMonoFragment f)
			{
				_added.Add(f);
			}

			public void AddToBackStack()
			{
				_addToBackStack = true;
			}

			public void Commit()
			{
				// Removals run before additions, so a fragment in both lists ends up attached.
				foreach (PiMonoFragment f in _removed)
					_activity.RemoveFragment(f);
				foreach (PiMonoFragment f in _added)
					_activity.AddFragment(f);
				if (_addToBackStack)
					_activity._backStack.Push(this);
			}

			internal void Undo()
			{
				// Undo swaps the roles: added fragments are hidden, and removed ones are attached
				// again, running OnAttach.
				foreach (PiMonoFragment f in _added)
					_activity.RemoveFragment(f);
				foreach (PiMonoFragment f in _removed)
					_activity.AddFragment(f);
			}
		}
	}
}
