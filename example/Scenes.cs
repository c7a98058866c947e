// Stands in for the Unity editor's scenes and prefabs (not in the game's source): it builds the objects
// that the code loads by name, with their fields set as the inspector would. Art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using Pi;

public static class Scenes
{
	/// <summary>
	/// Scenes and prefabs are looked up by these names when the game loads them. Play is wrapped in
	/// a lambda because BuildPlay returns its PlayActivity for BuildDesign to use, and the lambda
	/// drops that value.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Start", BuildStart);
		Engine.RegisterScene("Menu", BuildMenu);
		Engine.RegisterScene("Play", () => BuildPlay());
		Engine.RegisterScene("Design", BuildDesign);
		Engine.RegisterPrefab("UnitSample", () => UnitSample("UnitSample"));
		Engine.RegisterPrefab("ClassicUnitSample", () => UnitSample("ClassicUnitSample"));
		Engine.RegisterPrefab("ConnectNode", () => Make("ConnectNode").AddComponent<SpriteRenderer>().gameObject);
		Engine.RegisterPrefab("ConnectLine", () => Make("ConnectLine").AddComponent<SpriteRenderer>().gameObject);
		Engine.RegisterPrefab("DefaultSpriteList", () => SpriteList("DefaultSpriteList"));
		Engine.RegisterPrefab("ClassicSpriteList", () => SpriteList("ClassicSpriteList"));
	}

	static void BuildStart()
	{
		Add<Camera>("Main Camera");
		StartSceneActivity activity = Add<StartSceneActivity>("StartSceneActivity");
		// IsFirstActivity makes PiApp.Register clear its stack and start this activity on its next
		// Update. Every activity registered without it is hidden.
		activity.IsFirstActivity = true;
		activity.LoadingText = Add<GUIText>("LoadingText", activity.transform);
		activity.LoadingText.fontSize = 20;
		AdmobPikachu admob = Add<AdmobPikachu>("Admob");
		admob.AndroidInterstitialUnitID = "interstitial-unit";
		admob.AndroidBannerUnitID = "banner-unit";
	}

	static void BuildMenu()
	{
		Add<Camera>("Main Camera");
		MenuSceneActivity menu = Add<MenuSceneActivity>("MenuSceneActivity");
		menu.IsFirstActivity = true;

		MainMenuFragment main = Add<MainMenuFragment>("MainMenu", menu.transform);
		main.AlphaAdjustWidget = main.gameObject.AddComponent<UIWidget>();
		main.ResumeButton = Button("Resume", main.transform, main.HandleResumeClick);
		// ResumeDisabled gets no collider or HostButton, so Player.Click never finds it.
		main.ResumeButtonDisabled = Make("ResumeDisabled", main.transform);
		// ResumeButton is the same object as the first entry here, so it is reached through both
		// the field and the list.
		main.Buttons = new List<GameObject>
		{
			main.ResumeButton,
			Button("Play", main.transform, main.HandlePlayClick),
			Button("RateUs", main.transform, menu.HandleRateUsClick),
			Button("Leaderboard", main.transform, main.HandleLeaderboardClick)
		};

		DifficultyMenu difficulty = Add<DifficultyMenu>("DifficultyMenu", menu.transform);
		difficulty.AlphaAdjustWidget = difficulty.gameObject.AddComponent<UIWidget>();
		difficulty.Buttons = new List<GameObject>
		{
			Button("Normal", difficulty.transform, difficulty.ChooseNormal),
			Button("Hard", difficulty.transform, difficulty.ChooseHard)
		};
		menu.Fragments.Add(main);
		menu.Fragments.Add(difficulty);
		// OnStart attaches StartFragment, so MainMenu is the fragment shown when the menu starts.
		menu.StartFragment = main;

		GameObject theme = Make("Theme");
		Transform animation = Make("Animation", theme.transform).transform;
		Make("Button sprite", animation);
		Make("Button sprite c", animation);
		SwitchTheme switchTheme = theme.AddComponent<SwitchTheme>();
		// Theme itself is the button: the collider and HostButton go on the object holding
		// SwitchTheme, so "click Theme" calls toggleTheme.
		Wire(theme, switchTheme.toggleTheme);

		// A null parent leaves these toggles at the scene root.
		AudioToggle("Sound", AudioToggleButton.SoundButtonType.SFX, null);
		AudioToggle("Music", AudioToggleButton.SoundButtonType.Music, null);
		Message();
	}

	static PlayActivity BuildPlay()
	{
		// An orthographic size of 5 makes the camera show 5 world units above and 5 below its
		// centre.
		Add<Camera>("Main Camera").orthographicSize = 5;
		PlayActivity play = Add<PlayActivity>("PlayActivity");
		play.IsFirstActivity = true;
		// This names one of the sprite-list prefabs registered in Register.
		play.DefaultSpriteCollectionName = "ClassicSpriteList";
		play.LevelAppearFragment = Add<LevelAppearFragment>("LevelAppear");
		play.Fragments.Add(play.LevelAppearFragment);

		Label("Score", null, "CurrentScore");
		Label("HintRemain", null, "HintRemain");
		Label("ShuffleRemain", null, "ShuffleRemain");
		// Player.Show prints this sprite's fillAmount to three decimals.
		NGUIVarBinder timeBar = Add<UISprite>("TimeBar").gameObject.AddComponent<NGUIVarBinder>();
		timeBar.Protocol = NGUIVarBinder.NguiBindProtocol.FilledSprite;
		timeBar.VarName = "TimeBarFilledAmount";
		Button("Pause", null, play.HandlePauseClick);
		Button("Hint", null, play.HandleShowHintClick);
		Message();

		// PauseActivity, LevelComplete and GameOver register without IsFirstActivity, so they
		// start hidden. Each one's labels and buttons hang under its panel.
		PauseActivity pause = Add<PauseActivity>("PauseActivity");
		Transform panel = Panel(pause);
		Label("LastRound", panel, "LastRound");
		Button("Continue", panel, pause.HandleResumeClick);
		Button("Exit", panel, pause.HandleExitClick);
		AudioToggle("Mute", AudioToggleButton.SoundButtonType.Both, panel);

		LevelCompleteActivity complete = Add<LevelCompleteActivity>("LevelComplete");
		panel = Panel(complete);
		Label("GrowScore", panel, "GrowScore");
		Label("HintUsed", panel, "HintUsed");
		Label("ShuffleUsed", panel, "ShuffleUsed");
		Button("Next", panel, complete.HandleNextLevelClick);

		GameOverActivity gameOver = Add<GameOverActivity>("GameOver");
		panel = Panel(gameOver);
		Label("HighScore", panel, "HighScore");
		Label("LastRound", panel, "LastRound");
		Label("GrowScore", panel, "GrowScore");
		Button("Restart", panel, gameOver.HandleRestart);
		// The pause panel has a button named Exit too. Player.Click presses the first HostButton
		// it finds with that name and its collider on.
		Button("Exit", panel, gameOver.HandleExit);
		// BuildDesign needs this activity to set DesignScreen.PlayScene.
		return play;
	}

	static void BuildDesign()
	{
		// The Design scene is the full Play scene with a DesignScreen added on top.
		PlayActivity play = BuildPlay();
		DesignScreen design = Add<DesignScreen>("DesignScreen");
		design.UiCam = Add<Camera>("UiCam");
		design.Background = Make("Background");
		design.Background.AddComponent<SpriteRenderer>();
		design.PlayScene = play;
	}

	/// <summary>
	/// Player.Tap needs the BoxCollider, since it only presses tiles whose collider is enabled. The
	/// focus background starts inactive.
	/// </summary>
	static GameObject UnitSample(string name)
	{
		GameObject sample = Make(name);
		sample.AddComponent<SpriteRenderer>();
		sample.AddComponent<BoxCollider>();
		Unit unit = sample.AddComponent<Unit>();
		unit.Backgound = Make("Backgound", sample.transform);
		unit.Backgound.AddComponent<SpriteRenderer>();
		unit.BackgoundFocus = Make("BackgoundFocus", sample.transform);
		unit.BackgoundFocus.AddComponent<SpriteRenderer>();
		unit.BackgoundFocus.SetActive(false);
		return sample;
	}

	/// <summary>
	/// 35 blank pictures and the back at index 35.
	/// </summary>
	static GameObject SpriteList(string name)
	{
		SpriteCollection collection = Add<SpriteCollection>(name);
		collection.SpriteList = new List<Sprite>();
		// All 36 sprites share one blank size of 128 by 128 pixels. At 100 pixels per unit, each
		// sprite is 1.28 world units across, pivoted at its centre.
		for (int i = 0; i < 36; i++)
		{
			Texture2D blank = new Texture2D(128, 128, TextureFormat.ARGB32, false);
			collection.SpriteList.Add(Sprite.Create(blank, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f), 100));
		}
		return collection.gameObject;
	}

	/// <summary>
	/// For example, PauseActivity gets a UIWidget child named PauseActivityPanel as its MainObject.
	/// The returned transform parents that activity's labels and buttons.
	/// </summary>
	static Transform Panel(PiActivity activity)
	{
		activity.MainObject = Add<UIWidget>(activity.name + "Panel", activity.transform).gameObject;
		return activity.MainObject.transform;
	}

	/// <summary>
	/// Player.Show reads display.Label.text while this object is active in the hierarchy.
	/// </summary>
	static void Message()
	{
		MessageDisplay display = Add<MessageDisplay>("MessageDisplay");
		display.gameObject.AddComponent<UIPanel>();
		display.Label = Add<UILabel>("Message", display.transform);
	}

	static void AudioToggle(string name, AudioToggleButton.SoundButtonType type, Transform parent)
	{
		AudioToggleButton toggle = Add<AudioToggleButton>(name, parent);
		toggle.AudioType = type;
		toggle.OnSprite = Make("On", toggle.transform);
		toggle.OffSprite = Make("Off", toggle.transform);
		Wire(toggle.gameObject, toggle.Toggle);
	}

	/// <summary>
	/// The object name and the bound variable can differ: Label("Score", null, "CurrentScore")
	/// names the object Score but sets VarName to CurrentScore.
	/// </summary>
	static void Label(string name, Transform parent, string varName)
	{
		Add<UILabel>(name, parent).gameObject.AddComponent<NGUIVarBinder>().VarName = varName;
	}

	static GameObject Button(string name, Transform parent, System.Action click)
	{
		GameObject button = Make(name, parent);
		Wire(button, click);
		return button;
	}

	/// <summary>
	/// The collider is required because Player.Click skips buttons whose collider is disabled.
	/// </summary>
	static void Wire(GameObject button, System.Action click)
	{
		button.AddComponent<BoxCollider>();
		button.AddComponent<HostButton>().Click = click;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root.
		go.transform.parent = parent;
		return go;
	}
}
