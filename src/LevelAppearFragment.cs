/*
 * On attach, lifts every available unit two units up. After half a second it drops them back with
 * a quint ease-out in staggered order, while the time bar fills up to the level's remaining
 * fraction. When the 1.4 s run ends, the fragment removes itself and fires OnTransitionDone once.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Pi;

public class LevelAppearFragment : PiMonoFragment
{
	public event System.Action OnTransitionDone;
	private PlayActivity PlayActivity;
	
	private List<Unit> _units;

	public override void OnAttach()
	{
		base.OnAttach();
		_units = (Activity as PlayActivity).UnitTable.GetAllUnitAvailable();
		StartCoroutine(Transit());
		MessageDisplay.Instance.ShowMessage("Round " + Variables.CurrentLevel.LevelRound + " Loaded...", 1.0f, 1.0f, 1.0f);
	}
	private IEnumerator Transit()
	{
		int length = _units.Count;
		Vector3[] startPos = new Vector3[length];
		float[] timeAdjust = new float[length];
		float translate = 2.0f;
		float totalDuration = 1.4f;
		float transitDuration = 0.4f;

		for (int i = 0; i < length; i++)
		{
			_units[i].transform.position += translate * Vector3.up;
			startPos[i] = _units[i].transform.position;
			// Start delay per unit, where the first unit starts last. With 4 units, unit 0 waits
			// 1.0 s and unit 3 waits 0.25 s, and each drop takes 0.4 s. With no units, nothing
			// moves.
			timeAdjust[i] = (1.0f - (float)i / length) * (totalDuration - transitDuration);
		}

		yield return new WaitForSeconds(0.5f);
		float start = Time.time;
		float elapsed = 0;
		
		// The bar grows from 0 to this fraction over totalDuration.
		float targetFilled = Variables.CurrentLevel.TimeRemain / Variables.CurrentLevel.TimeLimit;
		while (elapsed < totalDuration)
		{
			G.SetVar("TimeBarFilledAmount", targetFilled * elapsed / totalDuration);
			
			for (int i = 0; i < length; i++)
			{
				float t = elapsed - timeAdjust[i];
				if (t > 0)
				{
					if (t < transitDuration)
					{
						float res = EasingFunction.QuintEaseOut(t, 0, translate, transitDuration);
						_units[i].transform.position = startPos[i] + res * Vector3.down;
					}
					else
						_units[i].transform.position = startPos[i] + translate * Vector3.down;
				}
			}
			elapsed = Time.time - start;
			yield return null;
		}
		_units.Clear();
		Activity.RemoveFragment(this);
		if (OnTransitionDone != null)
		{
			OnTransitionDone();
			// Subscribers are cleared so that a handler added for one run does not fire again on a
			// later run.
			OnTransitionDone = null;
		}
	}
}
