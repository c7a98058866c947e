/*
 * Start scene. It loads the saved sound state, scales the loading text's font by screen width
 * relative to 800, and animates "Loading" dots. When "StartSceneLoading" arrives, it adds a child
 * progress to the event's progress and completes the child after LoadingDelayTime seconds.
 */
using UnityEngine;
using System.Collections;
using Pi;

public class StartSceneActivity : StartActivityBase
{
	public GUIText LoadingText;
	public float LoadingDelayTime = 4.0f;

	private PiProgress _delayProgress;

	public override void Awake()
	{
		base.Awake();
		SoundState.Load();
		G.AddEventHandler("StartSceneLoading", HandleStartSceneLoading);
		// For example, a font size of 20 on a 1200-wide screen becomes 30.
		LoadingText.fontSize = Mathf.RoundToInt(LoadingText.fontSize * Screen.width / 800f);
	}
	
	void HandleStartSceneLoading(PiEvent e)
	{
		PiProgress progress = new PiProgress(this);
		PiProgress parentProgress = e.Args as PiProgress;
		parentProgress.AddChild(progress);
		progress.Start();
		StartCoroutine(UpdateProgress(progress));
	}
	
	IEnumerator UpdateProgress(PiProgress delayProgress)
	{
		yield return new WaitForSeconds(LoadingDelayTime);
		delayProgress.CompleteSelf();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		G.RemoveEventHandler("StartSceneLoading", HandleStartSceneLoading);
	}
	
	void Update()
	{
		// dotCount cycles through 0, 1 and 2, changing every third of a second, which gives one to
		// three dots.
		int dotCount = Mathf.RoundToInt(Time.time * 3) % 3;
		string loadingText = "Loading";
		for (int i = 0; i <= dotCount; i++)
			loadingText += ".";

		LoadingText.text = loadingText;
	}
}
