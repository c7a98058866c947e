using UnityEngine;

namespace Pi
{
	/// <summary>
	/// Penner easing equations: t is the elapsed time, b the start value, c the change and d the
	/// duration.
	/// </summary>
	public static class EasingFunction
	{
		public static float QuintEaseOut(float t, float b, float c, float d)
		{
			t = t / d - 1;
			return c * (t * t * t * t * t + 1) + b;
		}

		public static float CircEaseOut(float t, float b, float c, float d)
		{
			t = t / d - 1;
			return c * Mathf.Sqrt(1 - t * t) + b;
		}

		public static float CircEaseIn(float t, float b, float c, float d)
		{
			t /= d;
			return -c * (Mathf.Sqrt(1 - t * t) - 1) + b;
		}
	}
}
