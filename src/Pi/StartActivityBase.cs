using UnityEngine;

namespace Pi
{
	/// <summary>
	/// Loads the Menu scene once the loading progress is done. StartSceneLoading listeners may
	/// add children to it or lock it to hold the switch back.
	/// </summary>
	public class StartActivityBase : PiActivity
	{
		public override void OnStart()
		{
			base.OnStart();
			PiProgress progress = new PiProgress(this);
			progress.OnDone += () => { Application.LoadLevel("Menu"); };
			progress.Start();
			G.RaiseEvent("StartSceneLoading", this, progress);
			progress.CompleteSelf();
		}
	}
}
