/*
 * Pause popup. It raises "UserPaused", hides the scene's UnitContainer and fades in, with the
 * buttons locked during the fade. Resume and back fade out, pop the popup, show the units again
 * and raise "UserUnpaused". Exit loads the Menu scene in the background and activates it after the
 * fade-out.
 */
using UnityEngine;
using System.Collections;
using Pi;

public class PauseActivity : PopUpActivityBase
{
	public GameObject UnitContainer;
	
	public override void OnStart()
	{
		base.OnStart();
		G.RaiseEvent("UserPaused");
		UnitContainer = GameObject.Find("UnitContainer");
		UnitContainer.SetActive(false);
		
		StartCoroutine(StartFadeIn());
		
		G.SetVar("LastRound", currentLevel.LevelRound.ToString());
	}
	
	private bool _lockButton;
	
	IEnumerator StartFadeIn()
	{
		// Back, resume and exit are ignored until the fade-in ends, so a fade-out cannot overlap it.
		_lockButton = true;
		yield return StartCoroutine(FadeIn(0.2f, 0.3f));
		_lockButton = false;
	}
	
	public void HandleResumeClick()
	{
		OnBackButton();
	}
	
	public void HandleExitClick()
	{
		if (_lockButton)
			return;
		
		// The lock is never released after this, so no second exit or back can start.
		_lockButton = true;
		AsyncOperation ao = Application.LoadLevelAsync("Menu");
		// Scene activation waits until the fade-out callback runs.
		ao.allowSceneActivation = false;
		StartCoroutine(FadeOut(0.3f, 0.3f, delegate() {
			G.RaiseEvent("UserUnpaused");
			ao.allowSceneActivation = true;}));
	}
	
	public override void OnBackButton()
	{
		base.OnBackButton();
		if (_lockButton)
			return;
		
		_lockButton = true;	
		StartCoroutine(FadeOut(0.2f, 0.2f, () => {G.App.PopActivity();
			UnitContainer.SetActive(true);
			G.RaiseEvent("UserUnpaused");}));
	}
}
