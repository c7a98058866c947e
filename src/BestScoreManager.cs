/*
 * Stores the score under BestScore only when it beats the stored value, which reads as 0 if
 * absent.
 */
using UnityEngine;

public static class BestScoreManager
{
	public static void SaveBestScore(int score)
	{
		if (score <= PlayerPrefs.GetInt("BestScore"))
			return;

		PlayerPrefs.SetInt("BestScore", score);
		PlayerPrefs.Save();
	}
}
