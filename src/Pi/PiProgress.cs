using System.Collections.Generic;

namespace Pi
{
	/// <summary>
	/// A piece of work that is done once it has been started and completed itself, every child is
	/// done and no lock is held. OnDone is raised once, by whichever of these comes last.
	/// </summary>
	public class PiProgress
	{
		public event System.Action OnDone;

		private bool _started;
		private bool _selfCompleted;
		private bool _done;
		private int _pendingChildren;
		private HashSet<object> _locks = new HashSet<object>();

		/// <summary>
		/// The owner is the object the work is done for; nothing reads it back.
		/// </summary>
		public PiProgress(object owner)
		{
		}

		public void Start()
		{
			_started = true;
		}

		public void AddChild(PiProgress child)
		{
			_pendingChildren++;
			child.OnDone += HandleChildDone;
		}

		public void Lock(object key)
		{
			_locks.Add(key);
		}

		public void Unlock(object key)
		{
			_locks.Remove(key);
			CheckDone();
		}

		public void CompleteSelf()
		{
			_selfCompleted = true;
			CheckDone();
		}

		private void HandleChildDone()
		{
			_pendingChildren--;
			CheckDone();
		}

		private void CheckDone()
		{
			if (_done || !_started || !_selfCompleted || _pendingChildren > 0 || _locks.Count > 0)
				return;

			_done = true;
			if (OnDone != null)
				OnDone();
		}
	}
}
