/*
 * Main menu fragment. It shows either the enabled or the disabled resume button, depending on
 * whether a saved game exists. Resume sends a descriptor asking for the saved level and loads the
 * play scene. Play fades out and, after FadeTime, swaps this fragment for the difficulty menu on
 * the back stack. Back runs "TriggerExit".
 */
using UnityEngine;
using Pi;

public class MainMenuFragment : MenuFragmentBase
{
	public static int ReportedScore = 0;
	public GameObject ResumeButton, ResumeButtonDisabled;
	public override void OnAttach()
	{
		base.OnAttach();
		if (Variables.SavedGameAvailable)
		{
			ResumeButton.SetActive(true);
			ResumeButtonDisabled.SetActive(false);
		}
		else
		{
			ResumeButton.SetActive(false);
			ResumeButtonDisabled.SetActive(true);
		}
	}
	
	public void HandleResumeClick()
	{
		LevelLoadDescriptor descriptor = new LevelLoadDescriptor();
		descriptor.LoadSaved = true;
		descriptor.Send();
		RequestPlaySceneLoad();
	}
	
	public void HandlePlayClick()
	{
		StartCoroutine(FadeOut());
		Invoke("SwitchToDifficultyMenu", FadeTime);
	}
	
	private void SwitchToDifficultyMenu()
	{
		PiActivity.FragmentTransaction trans = Activity.StartTransaction();
		trans.Remove(this);
		trans.Add(Activity.GetFragment("DifficultyMenu"));
		trans.AddToBackStack();
		trans.Commit();
	}
	
	public void HandleLeaderboardClick()
	{
		Debug.Log("Show the leaderboard");
	}

	public override void OnBackButton()
	{
		G.Exec("TriggerExit");
	}
}
