/*
 * On back, the difficulty menu fades out and pops the back stack after FadeTime. Each choice
 * stores the difficulty, applies the matching mode and requests the play scene load.
 */
using UnityEngine;
using Pi;

public class DifficultyMenu : MenuFragmentBase 
{
	public override void OnBackButton()
	{
		StartCoroutine(FadeOut());
		Invoke ("Back", FadeTime);
	}
	
	void Back()
	{
		Activity.PopBackStack();
	}
	
	public void ChooseNormal()
	{
		Variables.DifficultyLevel = DifficultyMode.Normal;
		PikachuTool.SetNormalMode();
		RequestPlaySceneLoad();
	}
	public void ChooseHard()
	{
		Variables.DifficultyLevel = DifficultyMode.Hard;
		PikachuTool.SetHardMode();
		RequestPlaySceneLoad();
	}
}
