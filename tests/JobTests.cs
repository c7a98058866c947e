/*
 * Drives whole game flows the way a player would. Each test either loads a scene or resumes a
 * board built with Layout, advances time with Player.Wait, and taps tiles or clicks named buttons.
 * It then checks scene names, the top activity, Variables, label texts and counted log lines.
 * Fragments and Label read the live scene, and Png writes header-only images for the design
 * screen. The GameTest constructor gives every test fresh prefs, a reset engine and seed 1, and
 * the waits inside a test must keep their order because later asserts depend on the time already
 * passed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Pi;
using Xunit;

/// <summary>
/// One test a job of the game, driven as a player drives it.
/// </summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Joins the names of every live PiMonoFragment with commas, so a result holding one name shows
	/// that exactly one fragment is present.
	/// </summary>
	static string Fragments()
	{
		return string.Join(",", UnityEngine.Object.FindObjectsOfType<PiMonoFragment>().Select(f => f.name));
	}

	/// <summary>
	/// Returns the text of the first UILabel with this object name; First throws when none matches,
	/// so a missing label fails the test.
	/// </summary>
	static string Label(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.name == name).text;
	}

	[Fact]
	public void LoadingScreenAnimatesAndHoldsUntilItsProgressIsDone()
	{
		Engine.LoadScene("Start");
		GUIText text = UnityEngine.Object.FindObjectsOfType<GUIText>()[0];
		// Steps 30 single frames and keeps each distinct text; sorting makes the check independent
		// of where in the dot cycle the animation started.
		string[] seen = Enumerable.Range(0, 30).Select(i => { Engine.Frame(); return text.text; }).Distinct().OrderBy(t => t).ToArray();
		Assert.Equal(new[] { "Loading.", "Loading..", "Loading..." }, seen);
		// At 2.8 seconds the scene is still Start and by 3.1 seconds it is Menu, which pins the
		// switch between those times.
		Player.Wait(2.8f);
		Assert.Equal("Start", Application.loadedLevelName);
		Player.Wait(0.3f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Count("Ad: interstitial shown"));
	}

	[Fact]
	public void MainMenuPlaysMusicAndAnswersItsButtons()
	{
		Engine.LoadScene("Menu");
		Player.Wait(0.5f);
		MainMenuFragment main = UnityEngine.Object.FindObjectsOfType<MainMenuFragment>()[0];
		Assert.Equal(1, Count("Sound: music Play"));
		// The prefs file is new, so there is no save and the greyed Resume button shows instead of
		// the live one.
		Assert.False(main.ResumeButton.activeSelf);
		Assert.True(main.ResumeButtonDisabled.activeSelf);
		Player.Click("RateUs");
		// The store link is built from the bundle identifier, so this line follows whatever
		// identifier the build carries.
		Assert.Equal(1, Count("Open URL: market://details?id=" + Application.bundleIdentifier));
		Player.Click("Leaderboard");
		Assert.Equal(1, Count("Show the leaderboard"));
		Player.Key(KeyCode.Escape);
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void DifficultyMenuSizesTheBoardFadesOutAndLoadsPlay()
	{
		Engine.LoadScene("Menu");
		Player.Wait(0.5f);
		Player.Click("Play");
		Player.Wait(0.5f);
		Assert.Equal("DifficultyMenu", Fragments());
		// Escape on the difficulty menu goes back to the main menu, while Escape on the main menu
		// quits.
		Player.Key(KeyCode.Escape);
		Player.Wait(0.5f);
		Assert.Equal("MainMenu", Fragments());
		Player.Click("Play");
		Player.Wait(0.5f);
		Player.Click("Hard");
		// Right after the click the Menu scene is still loaded while it fades; Play follows within
		// 0.3 seconds.
		Assert.Equal("Menu", Application.loadedLevelName);
		Player.Wait(0.3f);
		Assert.Equal("Play", Application.loadedLevelName);
		// Hard at the 1280 by 720 screen set in GameTest gives 8 rows by 16 columns, 128 cells for
		// 32 distinct pictures.
		Assert.Equal(8, Table.NumRow);
		Assert.Equal(16, Table.NumCol);
		Assert.Equal(32, Variables.CurrentLevel.UniqueUnitCount);
		Assert.Equal(DifficultyMode.Hard, Variables.CurrentLevel.DifficultyMode);
	}

	[Fact]
	public void ThemeToggleFlipsTheSpritesOfTheNextBoardAndItsIcon()
	{
		Engine.LoadScene("Menu");
		Player.Wait(0.5f);
		Transform theme = UnityEngine.Object.FindObjectsOfType<SwitchTheme>()[0].transform;
		// The classic theme is the starting default, and its icon is the child named with the
		// trailing c.
		Assert.Equal("ClassicSpriteList", Variables.SpriteCollectionName);
		Assert.True(theme.Find("Animation/Button sprite c").gameObject.activeSelf);
		Player.Click("Theme");
		Assert.True(theme.Find("Animation/Button sprite").gameObject.activeSelf);
		Assert.False(theme.Find("Animation/Button sprite c").gameObject.activeSelf);
		Player.Click("Play");
		Player.Wait(0.5f);
		Player.Click("Normal");
		Player.Wait(0.5f);
		// The board built after the toggle takes its sprites from the DefaultSpriteList prefab,
		// and its tiles are cloned from a UnitSample object.
		Assert.Same(Resources.Load<GameObject>("DefaultSpriteList").GetComponent<SpriteCollection>(), Play.SpriteCollection);
		Assert.StartsWith("UnitSample(", Table.GetAllUnitAvailable()[0].name);
	}

	[Fact]
	public void MuteTogglesSilenceTheSoundsMoveTheIconsAndSurviveARestart()
	{
		Engine.LoadScene("Menu");
		Player.Wait(0.5f);
		AudioToggleButton sound = UnityEngine.Object.FindObjectsOfType<AudioToggleButton>().First(b => b.name == "Sound");
		// Muting effects and then music sets IsMuted, and the menu's earlier music start is logged
		// once in its muted form.
		Player.Click("Sound");
		Player.Click("Music");
		Assert.True(G.Audio.IsMuted);
		Assert.True(sound.OffSprite.activeSelf);
		Assert.False(sound.OnSprite.activeSelf);
		Assert.Equal(1, Count("Sound: music Play muted"));
		// A second Sound click unmutes effects only, so the Sound icon shows On again while music
		// stays muted.
		Player.Click("Sound");
		Assert.False(G.Audio.IsSFXMuted);
		Assert.True(sound.OnSprite.activeSelf);
		G.Audio.MuteMusic();
		// Restart reopens the same prefs file, so the mute states checked below are the stored
		// ones.
		Restart("Start");
		Assert.True(G.Audio.IsMusicMuted);
		Assert.False(G.Audio.IsSFXMuted);
		Player.Wait(4.5f);
		Assert.Equal(1, Count("Sound: music Play (muted)"));
	}

	[Fact]
	public void TilesDropInThenATapFocusesAndAJoinedPairGoes()
	{
		// SetNormalMode fills the level descriptor, so Play builds a Normal board rather than its
		// standalone test board.
		PikachuTool.SetNormalMode();
		Engine.LoadScene("Play");
		Player.Wait(0.2f);
		// At 0.2 seconds the tiles are still dropping and play is off; two seconds later they sit
		// lower and play has begun.
		Assert.False(Play.playing);
		var pair = Table.GetHint();
		float dropping = pair.Key.transform.position.y;
		Player.Wait(2f);
		Assert.True(Play.playing);
		Assert.True(pair.Key.transform.position.y < dropping);
		Unit other = Table.GetAllUnitAvailable().First(u => u.UnitID != pair.Key.UnitID);
		// Tapping one tile and then one with a different picture moves the focus to the second
		// tile instead of joining them.
		Player.Tap(pair.Key.TableX, pair.Key.TableY);
		Player.Tap(other.TableX, other.TableY);
		Assert.True(Player.Field<bool>(other, "_focused"));
		Assert.False(Player.Field<bool>(pair.Key, "_focused"));
		Connect(pair.Key, pair.Value);
		// 96 tiles remain after one pair, so the board started with 98; the pair scores 10, shown
		// zero-padded to six digits.
		Assert.Equal(96, Table.GetAllUnitAvailable().Count);
		Assert.Equal(10, Variables.CurrentLevel.Score);
		Assert.Equal("000010", Label("Score"));
		Assert.Equal(1, Count("Sound: effect onet_good"));
	}

	[Fact]
	public void InRoundTwoTheTilesAbovePullDownAfterAPair()
	{
		// Rows run top to bottom with A=0, B=1, C=2: B at (0,0), A at (0,1) and (0,2). Joining the
		// As lets the B above drop two cells to (0,2), leaving (0,0) empty.
		Level level = Layout("BB", "AC", "AC");
		level.LevelRound = 2;
		Resume(level);
		Connect(Player.Tile(0, 1), Player.Tile(0, 2));
		Assert.Equal(1, Player.Tile(0, 2).UnitID);
		Assert.Null(Player.Tile(0, 0));
	}

	[Theory]
	[InlineData(1, "PlayActivity")]
	[InlineData(0, "GameOver")]
	public void AStuckBoardIsShuffledWhileShufflesLastThenLost(int shuffles, string top)
	{
		// After the C column is joined, A sits at (0,0) and (1,1) and B at (1,0) and (0,1); the
		// shortest path round them needs three turns, so no move is left.
		Level level = Layout("ABC", "BAC");
		level.ShuffleRemain = shuffles;
		Resume(level);
		Level played = Variables.CurrentLevel;
		Connect(Player.Tile(2, 0), Player.Tile(2, 1));
		// With one shuffle the board is reshuffled and play goes on, which uses the shuffle up;
		// with none the round is lost.
		Assert.Equal(top, Top);
		Assert.Equal(0, played.ShuffleRemain);
		if (shuffles == 0)
			Assert.Equal("No More Move, You Lose!", Message);
		else
			Assert.NotNull(Table.GetHint().Key);
	}

	[Fact]
	public void AHintFlashesAPairUntilAnyPairConnects()
	{
		// Hint marks exactly one pair of the same picture and lowers the count from Layout's 9 to
		// 8; joining the other pair stops the flashing.
		Resume(Layout("AB", "AB"));
		Player.Click("Hint");
		Unit[] hinted = Table.GetAllUnitAvailable().Where(Hinting).ToArray();
		Assert.Equal(2, hinted.Length);
		Assert.Equal(hinted[0].UnitID, hinted[1].UnitID);
		Assert.Equal("8", Label("HintRemain"));
		Unit[] rest = Table.GetAllUnitAvailable().Except(hinted).ToArray();
		Connect(rest[0], rest[1]);
		Assert.DoesNotContain(hinted, u => Hinting(u));

		// With no hints left, clicking Hint marks nothing and the label reads 0.
		Level none = Layout("AB", "AB");
		none.HintRemain = 0;
		Resume(none);
		Player.Click("Hint");
		Assert.DoesNotContain(Table.GetAllUnitAvailable(), u => Hinting(u));
		Assert.Equal("0", Label("HintRemain"));

		// Every picture on this 4 by 10 board has a partner, and GetHint must find a pair on each
		// of 1000 calls.
		Resume(Layout("ABCDEFGHIJ", "ABCDEFGHIJ", "JIHGFEDCBA", "JIHGFEDCBA"));
		for (int i = 0; i < 1000; i++)
			Assert.NotNull(Table.GetHint().Key);
	}

	[Fact]
	public void TheTimeBarDrainsAndAtZeroTheRoundIsLost()
	{
		// 3 seconds left out of a 100-second limit: the bar shrinks within 1 second and the round
		// is lost as Time Out by 3 seconds.
		Level level = Layout("AB", "AB");
		level.TimeRemain = 3;
		Resume(level);
		float filled = G.GetVar<float>("TimeBarFilledAmount");
		Player.Wait(1);
		Assert.True(G.GetVar<float>("TimeBarFilledAmount") < filled);
		Player.Wait(2);
		Assert.Equal("GameOver", Top);
		Assert.Equal("Time Out, You Lose!", Message);
		Player.Click("Exit");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PauseHidesTheTilesStopsTheClockAndSavesUntilResumed()
	{
		PikachuTool.SetNormalMode();
		Engine.LoadScene("Play");
		Player.Wait(2.5f);
		Player.Click("Pause");
		Player.Wait(0.5f);
		float time = Variables.CurrentLevel.TimeRemain;
		Assert.Equal("PauseActivity", Top);
		// While paused, taps are refused, a save exists and the clock stands still; after Continue
		// a tile is back at (0,0) and time runs again.
		Assert.False(Player.Tap(0, 0));
		Assert.True(Variables.SavedGameAvailable);
		Player.Wait(1);
		Assert.Equal(time, Variables.CurrentLevel.TimeRemain);
		Player.Click("Continue");
		Player.Wait(0.5f);
		Assert.Equal("PlayActivity", Top);
		Assert.NotNull(Player.Tile(0, 0));
		Assert.True(Variables.CurrentLevel.TimeRemain < time);
		// Escape during play opens the pause screen again, whose Exit goes back to the menu.
		Player.Key(KeyCode.Escape);
		Player.Wait(0.6f);
		Player.Click("Exit");
		Player.Wait(1);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void AClearedBoardGivesItsBonusCountsUpSavesAndNextCarriesOver()
	{
		// Two As at the ends of one row with empty cells between join in a straight line, so one
		// pair clears the board.
		Level level = Layout("A..A");
		level.TimeRemain = 50;
		level.ShuffleRemain = 3;
		Resume(level);
		Connect(Player.Tile(0, 0), Player.Tile(3, 0));
		Level won = Variables.CurrentLevel;
		// The pair gives 10, clearing gives 100, and each whole second left adds 1; for example,
		// 49.6 seconds left gives 10 + 100 + 49 = 159.
		int score = 10 + 100 + Mathf.FloorToInt(won.TimeRemain);
		Assert.Equal("LevelComplete", Top);
		Assert.Equal(score, won.Score);
		// Clearing the board adds one shuffle, so 3 becomes 4.
		Assert.Equal(4, won.ShuffleRemain);
		Player.Wait(1.5f);
		// GrowScore counts up: at 1.5 seconds it is past the pair's 10 but short of the total, and
		// by 3 seconds it equals the total.
		Assert.InRange(int.Parse(G.GetVar<string>("GrowScore")), 11, score - 1);
		Player.Wait(1.5f);
		Assert.Equal(score.ToString(), G.GetVar<string>("GrowScore"));
		Assert.Equal(score, Level.LoadSaved().Score);
		// Next starts round 2 with the same score and shuffles, and hints stand at 9.
		Player.Click("Next");
		Player.Wait(1.5f);
		Assert.Equal("PlayActivity", Top);
		Assert.Equal(2, Variables.CurrentLevel.LevelRound);
		Assert.Equal(score, Variables.CurrentLevel.Score);
		Assert.Equal(4, Variables.CurrentLevel.ShuffleRemain);
		Assert.Equal(9, Variables.CurrentLevel.HintRemain);
	}

	[Fact]
	public void GameOverKeepsTheHighScoresDeletesTheSaveAndRestartsRoundOne()
	{
		// A stuck board with no shuffles and a score of 500 on Hard: the last pair makes 510 and
		// then the round is lost.
		Level level = Layout("ABC", "BAC");
		level.ShuffleRemain = 0;
		level.Score = 500;
		level.DifficultyMode = DifficultyMode.Hard;
		Resume(level);
		Connect(Player.Tile(2, 0), Player.Tile(2, 1));
		Assert.Equal("GameOver", Top);
		// The high score is kept under hs_hard, while hs stays 0.
		Assert.Equal(510, PlayerPrefs.GetInt("hs_hard"));
		Assert.Equal(0, PlayerPrefs.GetInt("hs"));
		Assert.Equal("510", G.GetVar<string>("HighScore"));
		Assert.Equal("1 Hard", G.GetVar<string>("LastRound"));
		Assert.Equal(510, PlayerPrefs.GetInt("BestScore"));
		Assert.False(Variables.SavedGameAvailable);
		Assert.Null(Level.LoadSaved());
		// Restart goes back to round 1 with a score of 0 in the same mode, so the board again has
		// Hard's 16 columns.
		Player.Click("Restart");
		Player.Wait(0.5f);
		Assert.Equal("PlayActivity", Top);
		Assert.Equal(1, Variables.CurrentLevel.LevelRound);
		Assert.Equal(0, Variables.CurrentLevel.Score);
		Assert.Equal(DifficultyMode.Hard, Variables.CurrentLevel.DifficultyMode);
		Assert.Equal(16, Table.NumCol);
	}

	[Fact]
	public void QuittingSavesTheBoardAndResumeBringsItBack()
	{
		PikachuTool.SetNormalMode();
		Engine.LoadScene("Play");
		Player.Wait(2.5f);
		var pair = Table.GetHint();
		Connect(pair.Key, pair.Value);
		Level played = Variables.CurrentLevel;
		float time = played.TimeRemain;
		string board = Board();
		// Quitting saves the board, so after a restart on the same prefs the menu offers Resume
		// and the board comes back with its score, time, hints and tile count.
		Player.Quit();
		Restart("Menu");
		Player.Wait(0.5f);
		Assert.True(UnityEngine.Object.FindObjectsOfType<MainMenuFragment>()[0].ResumeButton.activeSelf);
		Player.Click("Resume");
		Player.Wait(0.5f);
		Assert.Equal("Play", Application.loadedLevelName);
		Assert.Equal(board, Board());
		Assert.Equal(played.Score, Variables.CurrentLevel.Score);
		Assert.Equal(time, Variables.CurrentLevel.TimeRemain);
		Assert.Equal(played.HintRemain, Variables.CurrentLevel.HintRemain);
		Assert.Equal(played.RemainUnitCount, Variables.CurrentLevel.RemainUnitCount);

		// The save flag points at a string that is not a level, so Resume stays on Menu and writes
		// the load line once.
		Variables.SavedGameAvailable = true;
		G.Preference.SetString("saved", "not a level");
		Restart("Menu");
		Player.Wait(0.5f);
		Player.Click("Resume");
		Player.Wait(0.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Count("Load saved:11:"));
	}

	[Fact]
	public void InterstitialsKeepTheirIntervalRetryAndTheBannerShowsWhilePaused()
	{
		Engine.LoadScene("Start");
		Player.Wait(4.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Count("Ad: interstitial shown"));
		// Going through Start to Menu shows one interstitial while its loaded event is logged
		// twice.
		Assert.Equal(2, Count("HandleInterstitialLoaded event received."));
		G.Admob.MinInterstitialInterval = 0;
		// With the interval at 0, a loss in round 3 shows no interstitial, while a win in round 2
		// shows one.
		G.RaiseEvent("Lose", null, new Level { LevelRound = 3 });
		Assert.Equal(1, Count("Ad: interstitial shown"));
		G.RaiseEvent("Win", null, new Level { LevelRound = 2 });
		Assert.Equal(2, Count("Ad: interstitial shown"));
		// An empty unit id makes loading fail: one failure is logged within 3.1 seconds and a
		// retry fails again within 5 more.
		G.Admob.AndroidInterstitialUnitID = "";
		Player.Wait(3.1f);
		Assert.Equal(1, Count("HandleInterstitialFailedToLoad event received with message: no ad unit id"));
		Player.Wait(5);
		Assert.Equal(2, Count("HandleInterstitialFailedToLoad event received with message: no ad unit id"));
		Player.Click("Play");
		Player.Wait(0.5f);
		Player.Click("Normal");
		Player.Wait(2.5f);
		// Pause shows the banner, and by the time play resumes two hidden lines have been logged.
		Player.Click("Pause");
		Assert.Equal(1, Count("Ad: banner shown"));
		Player.Wait(1);
		Player.Click("Continue");
		Player.Wait(0.5f);
		Assert.Equal(2, Count("Ad: banner hidden"));
	}

	[Fact]
	public void LabelsFollowTheVariablesAndANewerMessageReplacesAnOlderOne()
	{
		Engine.LoadScene("Play");
		Player.Wait(0.1f);
		G.SetVar("CurrentScore", "000123");
		G.SetVar("TimeBarFilledAmount", 0.25f);
		Assert.Equal("000123", Label("Score"));
		Assert.Equal(0.25f, UnityEngine.Object.FindObjectsOfType<UISprite>()[0].fillAmount);
		UILabel shuffles = UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.name == "ShuffleRemain");
		// An inactive label does not follow its variable, so it keeps the 99 of the standalone
		// board.
		shuffles.gameObject.SetActive(false);
		G.SetVar("ShuffleRemain", "7");
		Assert.Equal("99", shuffles.text);

		MessageDisplay display = MessageDisplay.Instance;
		UIPanel panel = display.GetComponent<UIPanel>();
		// A second message replaces the first: it is fully shown at 2 seconds, fading a second
		// later and inactive 0.6 seconds after that.
		display.ShowMessage("one", 1, 1, 1);
		Player.Wait(0.5f);
		Assert.InRange(panel.alpha, 0.1f, 0.99f);
		display.ShowMessage("two", 1, 1, 1);
		Player.Wait(1.5f);
		Assert.Equal("two", display.Label.text);
		Assert.Equal(1, panel.alpha);
		Player.Wait(1);
		Assert.InRange(panel.alpha, 0.01f, 0.95f);
		Player.Wait(0.6f);
		Assert.False(display.gameObject.activeSelf);
	}

	[Fact]
	public void DesignScreenReadsTheArtAtStartAndAgainWhenAFileChanges()
	{
		// Builds a temporary data folder holding a 500 by 300 background, a back icon and 35
		// character images of 64 by 64.
		string data = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(Path.Combine(data, "Design"));
		Png(data, "play_bg", 500, 300);
		Png(data, "back", 32, 32);
		for (int i = 0; i < 35; i++)
			Png(data, "char" + i, 64, 64);
		Application.dataPath = data;
		Engine.LoadScene("Design");
		Player.Wait(0.1f);
		DesignScreen design = UnityEngine.Object.FindObjectsOfType<DesignScreen>()[0];
		// The background sprite is scaled to 10 world units high, checked to three decimals.
		Assert.Equal(10, design.Background.GetComponent<SpriteRenderer>().sprite.bounds.size.y, 3);
		Unit tile = Table.GetAllUnitAvailable()[0];
		Texture2D texture = tile.GetComponent<SpriteRenderer>().sprite.texture;
		Assert.Equal(64, texture.width);
		// Rewrites the tile's image at 32 by 48 with a write time one minute ahead so the change
		// is noticed; the same texture object and its sample then report height 48.
		string changed = Png(data, "char" + tile.UnitID, 32, 48);
		File.SetLastWriteTime(changed, DateTime.Now.AddMinutes(1));
		Player.Wait(0.1f);
		Assert.Equal(48, texture.height);
		Assert.Equal(48, Player.Field<GameObject[]>(design, "_samples")[tile.UnitID].GetComponent<SpriteRenderer>().sprite.texture.height);
		// Each Space press moves the shown resolution on: first 800 x 480, then 1024 x 600.
		Player.Key(KeyCode.Space);
		Assert.Equal(new[] { "Res: 800 x 480" }, Engine.GuiLabels);
		Player.Key(KeyCode.Space);
		Assert.Equal(new[] { "Res: 1024 x 600" }, Engine.GuiLabels);
		Directory.Delete(data, true);
	}

	/// <summary>
	/// Writes only 24 bytes: the PNG signature, the IHDR length and type, then width and height as
	/// big-endian ints at offsets 16 and 20, with no pixel data.
	/// </summary>
	static string Png(string data, string name, int width, int height)
	{
		byte[] header = new byte[24];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(header, 0);
		System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(16), width);
		System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(20), height);
		string path = Path.Combine(data, "Design", name + ".png");
		File.WriteAllBytes(path, header);
		return path;
	}

	[Fact]
	public void PlaySceneStartedAloneGivesTheTestBoard()
	{
		// Play started with no descriptor gives a full 4 by 8 board of 32 tiles with 99 hints and
		// 99 shuffles.
		Engine.LoadScene("Play");
		Player.Wait(0.1f);
		Assert.Equal(4, Table.NumRow);
		Assert.Equal(8, Table.NumCol);
		Assert.Equal(32, Table.GetAllUnitAvailable().Count);
		Assert.Equal(99, Variables.CurrentLevel.HintRemain);
		Assert.Equal(99, Variables.CurrentLevel.ShuffleRemain);
	}
}
