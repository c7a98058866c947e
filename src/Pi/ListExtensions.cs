using System.Collections.Generic;

namespace Pi
{
	public static class ListExtensions
	{
		// Fisher-Yates over UnityEngine.Random, so a seed gives the same order again.
		public static void Shuffle<T>(this List<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T tmp = list[i];
				list[i] = list[j];
				list[j] = tmp;
			}
		}
	}
}
