/*
 * Carries the parameters for building the next Level. LoadNextLevel copies them from a finished
 * round with the round number raised by one, and Send publishes the descriptor through
 * Variables.LevelLoadDescriptor.
 */
using UnityEngine;

public class LevelLoadDescriptor {
	
	public bool LoadSaved;
	public int NumRow;
	public int NumCol;
	public int UniqueUnitCount;
	
	public int Round;
	public int Score;
	public int Shuffle;
	public int Hint;
	public DifficultyMode Mode;
	
	public void LoadNextLevel(Level currentLevel)
	{
		Round = currentLevel.LevelRound + 1;
		LoadSaved = false;
		NumRow = currentLevel.NumRow;
		NumCol = currentLevel.NumCol;
		UniqueUnitCount = currentLevel.UniqueUnitCount;
		Score = currentLevel.Score;
		Shuffle = currentLevel.ShuffleRemain;
		Hint = currentLevel.HintRemain;
		Mode = currentLevel.DifficultyMode;
	}
	
	public void Send()
	{
		Variables.LevelLoadDescriptor = this;
	}
}
