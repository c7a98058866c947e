/*
 * Level-complete popup. It grants one shuffle (up to 9), awards 100 points plus the whole seconds
 * left, and saves the level and the best score. It then fades in and, over 1.3 s, drains the time
 * bar while counting GrowScore up to the new total. Next level sends a descriptor for the
 * following level and pops the popup after the fade-out.
 */
using UnityEngine;
using System.Collections;
using Pi;

public class LevelCompleteActivity : PopUpActivityBase
{
	private int _plusScore;
	private int _startScore;
	
	public override void OnStart()
	{
		base.OnStart();
		SoundManager.SetCrossDuration(2.0f);
		SoundManager.StopMusic();
		Pi.G.RaiseEvent("Win", null, currentLevel);
		
		// Shuffles only grow while below 9, so 9 is the ceiling.
		if (currentLevel.ShuffleRemain < 9)
			currentLevel.ShuffleRemain += 1;
		
		_startScore = currentLevel.Score;
		_plusScore = 100;
		// For example, 37.8 s left gives 100 + 37 = 137 points.
		_plusScore += Mathf.FloorToInt(currentLevel.TimeRemain);
		currentLevel.Score += _plusScore;
		currentLevel.Save();
		
		G.SetVar("HintUsed", currentLevel.HintUsed.ToString());
		G.SetVar("ShuffleUsed", currentLevel.ShuffleUsed.ToString());
		G.SetVar("GrowScore", _startScore.ToString());
		G.SetVar("CurrentScore", "000000");
		
		BestScoreManager.SaveBestScore(currentLevel.Score);
		MessageDisplay.Instance.ShowMessage ("Well Done!", 1, 1, 1);
		
		StartCoroutine(Present());
	}
	
	IEnumerator Present()
	{
		
		yield return StartCoroutine(FadeIn(0.5f, 0.5f));
		
		SoundManager.PlaySFX("onet_finish");
		
		float elapsed = 0;
		float duration = 1.3f;
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			float timeRemain = currentLevel.TimeRemain * (1.0f - elapsed / duration);
			G.SetVar("TimeBarFilledAmount", timeRemain / currentLevel.TimeLimit);
			// Halfway through, with a start of 500 and a bonus of 137, this gives floor(568.5) =
			// 568.
			int growScore = Mathf.FloorToInt(_startScore + elapsed / duration * _plusScore);
			G.SetVar("GrowScore", growScore.ToString());
			yield return null;
		}
		// Sets the exact total, because the last frame's value depends on frame timing.
		int finalGrowScore = _startScore + _plusScore;
		G.SetVar("GrowScore", finalGrowScore.ToString());
	}
	
	public void HandleNextLevelClick()
	{
		LevelLoadDescriptor descriptor = new LevelLoadDescriptor();
		descriptor.LoadNextLevel(currentLevel);
		
		descriptor.Send();
		
		StartCoroutine(FadeOut(0.5f, 0.5f, FadeOutCallback));
	}
	
	private void CancelFadeIn()
	{
	}
	private void FadeOutCallback()
	{
		G.App.PopActivity();
	}
}
