/// <summary>
/// Single on-screen message panel: the first instance registers itself as Instance and hides, and
/// later copies destroy themselves. ShowMessage stops any running display, sets the label text and
/// runs a coroutine. That coroutine eases the panel alpha in over fadeInTime, holds it for
/// duration, eases it out over fadeOutTime and then deactivates the object.
/// </summary>
public class MessageDisplay : UnityEngine.MonoBehaviour {
	private UIPanel UIPanel;
	public UILabel Label;

	private static MessageDisplay _instance;
	public static MessageDisplay Instance
	{
		get
		{
			return _instance;
		}
	}
	
	private void  Awake()
	{
		if (_instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
		UIPanel = this.GetComponent<UIPanel>();
		this.gameObject.SetActive(false);
	}

	public void  ShowMessage(string mess, float fadeInTime, float duration, float fadeOutTime)
	{
		// StopAllCoroutines cuts off a message still on screen, so the new one restarts from alpha
		// 0.
		HideMess();
		Label.text = mess;
		this.gameObject.SetActive(true);
		StartCoroutine(ShowMess(fadeInTime, duration, fadeOutTime));
	}
	
	private void HideMess()
	{
		Label.enabled = false;
		this.StopAllCoroutines();
	}

	private System.Collections.IEnumerator ShowMess(float fadeInTime, float duration, float fadeOutTime)
	{
		UIPanel.alpha = 0;
		Label.enabled = true;
		float start = UnityEngine.Time.time;
		float elapsed = 0;
		while(elapsed < fadeInTime)
		{
			UIPanel.alpha = Pi.EasingFunction.CircEaseOut(elapsed, 0, 1, fadeInTime);
			elapsed = UnityEngine.Time.time - start;
			yield return null;
		}
		UIPanel.alpha = 1;
		yield return new UnityEngine.WaitForSeconds(duration);
		start = UnityEngine.Time.time;
		elapsed = 0;
		while(elapsed < fadeOutTime)
		{
			UIPanel.alpha = 1 - Pi.EasingFunction.CircEaseIn(elapsed, 0, 1, fadeOutTime);
			elapsed = UnityEngine.Time.time - start;
			yield return null;
		}
		this.gameObject.SetActive(false);
	}
}
