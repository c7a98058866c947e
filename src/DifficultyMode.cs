/// <summary>
/// Two difficulty choices, Normal at 0 and Hard at 1.
/// </summary>
public enum DifficultyMode
{
	Normal,
	Hard
}
