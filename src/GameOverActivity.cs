/*
 * Game-over popup. On start it plays the lose sound, stops the music, raises "Lose" and clears the
 * current level and its saved data. It then updates the best score and the per-mode high score,
 * and publishes the round, score and lose message for display. Restart reapplies the level's mode
 * and pops the popup; Exit loads the Menu scene.
 */
using UnityEngine;
using Pi;

public class GameOverActivity : PopUpActivityBase
{
	public override void OnStart()
	{
		base.OnStart();
		SoundManager.PlaySFX("onet_gameover");
		SoundManager.SetCrossDuration(2.0f);
		SoundManager.StopMusic();
		
		Pi.G.RaiseEvent("Lose", null, currentLevel);
		
		// currentLevel was captured in base.OnStart, so clearing Variables.CurrentLevel here does
		// not affect the reads below.
		Variables.CurrentLevel = null;
		Level.DeleteSavedData();
		
		BestScoreManager.SaveBestScore(currentLevel.Score);

		//check high score
		int highScore = PikachuTool.GetHighScore(currentLevel.DifficultyMode);
		// The stored high score for this difficulty is replaced only when it is strictly beaten.
		if (currentLevel.Score > highScore)
		{
			highScore = currentLevel.Score;
			PikachuTool.SetHighScore(currentLevel.DifficultyMode, highScore);
		}
		G.SetVar("HighScore", highScore.ToString());
		
		string lastRound = currentLevel.LevelRound.ToString();
		// For example, round 5 on hard gives "5 Hard".
		lastRound += currentLevel.DifficultyMode == DifficultyMode.Hard ? " Hard" : " Normal";
		
		G.SetVar("LastRound", lastRound);
		G.SetVar("GrowScore", currentLevel.Score.ToString());
		
		//Show lose message
		if (currentLevel.TimeRemain <= float.Epsilon)
		{
			MessageDisplay.Instance.ShowMessage("Time Out, You Lose!", 1, 1, 1);
		}
		else
			MessageDisplay.Instance.ShowMessage ("No More Move, You Lose!", 1, 1, 1);

		//TransitIn
		StartCoroutine(FadeIn(1.7f, 0.8f));
		
		//set to default transition pos
		Vector3 startPos = 1440f * Vector3.right;
		MainObject.transform.localPosition = startPos;
	}
	
	public void HandleRestart()
	{
		if (currentLevel.DifficultyMode == DifficultyMode.Normal)
			PikachuTool.SetNormalMode();
		else
			PikachuTool.SetHardMode();
		
		G.App.PopActivity();
	}
	
	public void HandleExit()
	{
		Application.LoadLevel("Menu");
	}
}
