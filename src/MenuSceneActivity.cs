/*
 * Starts the "Play" music and loads the play scene in the background, holding its activation until
 * a progress object reports done. The progress is passed with "PlaySceneLoading" so handlers can
 * attach to it.
 */
using UnityEngine;
using Pi;

public class MenuSceneActivity : PiActivity
{
	void Start()
	{
		SoundManager.PlayConnection("Play", false, 0);
		G.RaiseEvent("MainMenuStarted");
	}
	
	public void LoadPlayScene()
	{
		AsyncOperation loadPlaySceneAsync = Application.LoadLevelAsync("Play");
		loadPlaySceneAsync.allowSceneActivation = false;
		
		PiProgress progress = new PiProgress(this);
		// The scene switches only when OnDone fires.
		progress.OnDone += () => { loadPlaySceneAsync.allowSceneActivation = true; };
		progress.Start();
		G.RaiseEvent("PlaySceneLoading", this, progress);
		progress.CompleteSelf();
	}
	
	public void HandleRateUsClick()
	{
		G.RaiseEvent("ClickRateApp");
		Application.OpenURL(G.AppStoreTool.GetAppUrl());
	}
}
