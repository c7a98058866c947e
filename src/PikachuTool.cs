/*
 * Starts a new game sized to the screen and stores a high score for each difficulty in
 * PlayerPrefs.
 */
using UnityEngine;

public class PikachuTool{

	static bool IsLowRes()
	{
		return Screen.width < 700;
	}

	public static void SetNormalMode()
	{
		int numCol = IsLowRes() ? 10 : 14;
		SetMode(DifficultyMode.Normal, numCol);
	}
	
	public static void SetHardMode()
	{
		int numCol = IsLowRes() ? 12 : 16;
		SetMode(DifficultyMode.Hard, numCol);
	}

	private static void SetMode(DifficultyMode mode, int targetColNum)
	{
		Rect playCanvas = Variables.PlayCanvas;

		float width = Screen.width * playCanvas.width;
		float height = Screen.height * playCanvas.height;
		
		// The width is split into targetColNum units plus half a unit, and rows fit into the
		// height left after another half unit. Example: a 700x1000 canvas at 14 columns gives a
		// unit width of 48.3, a remaining height of 975.9 and 20 rows. The unique count is then
		// 25*(280/144)+10 ≈ 58.6, rounded to 59 unique ids and capped at MaxUniqueCount.
		float minUnitWidth = width / (targetColNum + 0.5f); 
		float remainingHeight = height - 0.5f * minUnitWidth;
		int row = Mathf.FloorToInt(remainingHeight / minUnitWidth);
		int unitCount = Mathf.RoundToInt(25f * (row * targetColNum / 144f) + 10);
		if (unitCount > Variables.MaxUniqueCount)
		{
			unitCount = Variables.MaxUniqueCount;
		}
		new LevelLoadDescriptor()
		{
			Round = 1,
			NumCol = targetColNum,
			NumRow = row,
			UniqueUnitCount = unitCount,
			Shuffle = Variables.InitShuffleCount,
			Hint = Variables.InitHintCount,
			Mode = mode
		}.Send();		
	}

	public static int GetHighScore(DifficultyMode mode)
	{
		return mode == DifficultyMode.Normal ? PlayerPrefs.GetInt("hs") : PlayerPrefs.GetInt("hs_hard");
	}
	
	public static void SetHighScore(DifficultyMode mode, int score)
	{
		if (mode == DifficultyMode.Normal)
		{
			PlayerPrefs.SetInt("hs", score);
		}
		else
		{
			PlayerPrefs.SetInt("hs_hard", score);
		}
	}

	
}
