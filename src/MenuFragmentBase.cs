/// <summary>
/// Base menu screen that scales and fades its buttons in when attached and out before the play
/// scene loads. FadeIn and FadeOut drive the scale of every object in Buttons and the alpha of
/// AlphaAdjustWidget over FadeTime seconds, disabling the buttons' colliders while running.
/// RequestPlaySceneLoad subscribes to "PlaySceneLoading" and sends "LoadPlayScene". The handler
/// locks the supplied progress object, fades out, unlocks it and then unsubscribes itself.
/// </summary>
public class MenuFragmentBase : Pi.PiMonoFragment {

	public float FadeTime = 0.2F;
	
	public UIWidget AlphaAdjustWidget;
	
	public System.Collections.Generic.List<UnityEngine.GameObject> Buttons;
	
    public override void OnAttach ()
    {
		base.OnAttach();
		StartCoroutine(FadeIn());
    }

	protected void RequestPlaySceneLoad()
	{
		Pi.G.AddEventHandler("PlaySceneLoading", HandlePlaySceneLoad);
		Activity.SendMessage("LoadPlayScene");
	}
	
	private void HandlePlaySceneLoad(Pi.PiEvent e)
	{
		Pi.PiProgress progress = e.Args as Pi.PiProgress;
		// The lock is held for the length of FadeOut and released by FadeOutThenUnlock once the
		// fade ends.
		progress.Lock(this);
		StartCoroutine(FadeOutThenUnlock(progress));
		Pi.G.RemoveEventHandler("PlaySceneLoading", HandlePlaySceneLoad);
	}
	
	private System.Collections.IEnumerator FadeOutThenUnlock(Pi.PiProgress progress)
	{
		yield return StartCoroutine(FadeOut());
		progress.Unlock(this);
	}
	
    protected System.Collections.IEnumerator FadeOut ()
    {
		PreventClick();
		float start = UnityEngine.Time.time;
		float t = 0;
        // t is computed after the frame's values are set, so the last frame drawn uses a t below
        // 1. Unlike FadeIn, no final values are written afterwards, and the colliders stay
        // disabled.
        while (t < 1)
        {
			foreach (UnityEngine.GameObject go in Buttons)
			{
				go.transform.localScale = UnityEngine.Vector3.one * (1 - t / 2);
				AlphaAdjustWidget.alpha = 1 - t;
			}
			t = (UnityEngine.Time.time - start) / FadeTime;
            yield return null;
        }
    }
	
	private void PreventClick()
	{
		foreach(UnityEngine.GameObject go in Buttons)
		{
			UnityEngine.Collider c = go.GetComponent<UnityEngine.Collider>();
			if (c != null)
			{
				c.enabled = false;
			}
		}
	}
	
	private void AllowClick()
	{
		foreach(UnityEngine.GameObject go in Buttons)
		{	
			UnityEngine.Collider c = go.GetComponent<UnityEngine.Collider>();
			if (c != null)
			{
				c.enabled = true;
			}
		}
	}

    protected System.Collections.IEnumerator FadeIn ()
    {
		PreventClick();
		float start = UnityEngine.Time.time;
		float t = 0;		
        while (t < 1)
        {
			foreach (UnityEngine.GameObject go in Buttons)
			{
				go.transform.localScale = UnityEngine.Vector3.one * (0.5F + t / 2);
			}
			AlphaAdjustWidget.alpha = t;
			t = (UnityEngine.Time.time - start) / FadeTime;
            yield return null;
        }
		foreach(UnityEngine.GameObject go in Buttons)
		{	
			go.transform.localScale = UnityEngine.Vector3.one;
		}
		AlphaAdjustWidget.alpha = 1;
		AllowClick();
    }

}
