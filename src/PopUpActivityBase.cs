/*
 * Base for popups. OnStart hides the main UIWidget by setting its alpha to 0 and captures
 * Variables.CurrentLevel. FadeIn parks the panel 1440 units to the right, raises the widget's
 * alpha to 1 and then slides the panel to the origin. FadeOut reverses this: it slides out, fades
 * to 0 and then runs the callback. After each loop the value is snapped to its end.
 */
using UnityEngine;
using System.Collections;
using Pi;

public class PopUpActivityBase : PiActivity
{
	protected UIWidget container;
	protected Level currentLevel;
		
	public override void OnStart()
	{
		base.OnStart();
		container = MainObject.GetComponent<UIWidget>();
		container.alpha = 0;
		currentLevel = Variables.CurrentLevel;
	}
		
	public virtual IEnumerator FadeIn(float darkenTime, float transitTime)
	{
		container.alpha = 0;
		Vector3 startPos = 1440f * Vector3.right;
		MainObject.transform.localPosition = startPos;
		
		float elapsed = 0;
		while (elapsed < darkenTime)
		{
			elapsed += Time.deltaTime;
			// For example, a darkenTime of 0.5 at 60 fps reaches full alpha after about 30 frames.
			// A time of 0 skips the loop and jumps straight to 1.
			container.alpha = Mathf.Lerp(0, 1, elapsed / darkenTime);
			yield return null;
		}
		container.alpha = 1;
		
		elapsed = 0;
		while (elapsed < transitTime)
		{
			elapsed += Time.deltaTime;
			MainObject.transform.localPosition = Vector3.Lerp(startPos, Vector3.zero, elapsed / transitTime);
			yield return null;
		}
		
		MainObject.transform.localPosition = Vector3.zero;
	}

	public virtual IEnumerator FadeOut(float transitTime, float lightenTime, System.Action callback)
	{
		container.alpha = 1;
		Vector3 desPos = 1440f * Vector3.right;

		float elapsed = 0;
		while (elapsed < transitTime)
		{
			elapsed += Time.deltaTime;
			MainObject.transform.localPosition = Vector3.Lerp(Vector3.zero, desPos, elapsed / transitTime);
			yield return null;
		}
		
		elapsed = 0;
		while (elapsed < lightenTime)
		{
			elapsed += Time.deltaTime;
			container.alpha = Mathf.Lerp(1, 0, elapsed / lightenTime);
			yield return null;
		}
		container.alpha = 0;
		// The callback is optional, and a null callback is skipped.
		if (callback != null)
			callback();
	}
}
