/*
 * Checks single rules below the player flows: the two-turn path rule through hints and taps, the
 * tile movement pattern of each round through LinkedTileSet.GetNext, shuffling, level creation and
 * saving, the best score, board sizing from the screen, and the PiProgress and event plumbing.
 * Most tests build boards with Layout and Resume from GameTest, and Next wraps GetNext on a 4 by 8
 * board so cells read as (column, row) tuples.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Pi;
using Xunit;

/// <summary>
/// The rules the jobs rest on: paths, gravity, shuffling, levels and their saves, and the Pi parts.
/// </summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Each layout holds exactly two A tiles; in AB over CA they sit at (0,0) and (1,1), boxed in
	/// so that any path needs three turns.
	/// </summary>
	[Theory]
	[InlineData(true, "A..A")]
	[InlineData(true, "AB", ".A", "B.")]
	[InlineData(true, "A.B", "C.A", "CB.")]
	[InlineData(true, "ABA", ".B.")]
	[InlineData(false, "AB", "CA")]
	public void APairConnectsOnlyByAPathOfAtMostTwoTurns(bool connects, params string[] rows)
	{
		Resume(Layout(rows));
		Unit[] pair = Table.GetAllUnitAvailable().Where(u => u.UnitID == 0).ToArray();
		Unit hinted = Table.GetHint().Key;
		Assert.Equal(connects, hinted != null);
		Connect(pair[0], pair[1]);
		// A joined pair leaves its first cell empty, and a refused one leaves it filled.
		Assert.Equal(connects, Player.Tile(pair[0].TableX, pair[0].TableY) == null);
	}

	[Fact]
	public void EachRoundShiftsTheTilesByItsPatternAndNoneLeavesTheBoard()
	{
		// Round 1 leaves tiles in place; round 2 moves (0,0) down to (0,1) and keeps (0,3) on the
		// bottom row; round 3 moves (0,3) up to (0,2).
		Assert.Equal((0, 0), Next(1, 0, 0));
		Assert.Equal((0, 1), Next(2, 0, 0));
		Assert.Equal((0, 3), Next(2, 0, 3));
		Assert.Equal((0, 2), Next(3, 0, 3));
		Assert.Equal((2, 1), Next(6, 3, 1));
		Assert.Equal((5, 1), Next(6, 4, 1));
		Assert.Equal((1, 0), Next(21, 1, 1));
		Assert.Equal((2, 2), Next(21, 2, 1));
		Assert.Equal(Next(2, 5, 2), Next(23, 5, 2));
		// For rounds 1 to 42, every cell of the 4 by 8 board maps to a cell still on it.
		for (int round = 1; round <= 42; round++)
			for (int x = 0; x < 8; x++)
				for (int y = 0; y < 4; y++)
				{
					(int col, int row) = Next(round, x, y);
					Assert.InRange(col, 0, 7);
					Assert.InRange(row, 0, 3);
				}
	}

	static (int, int) Next(int round, int x, int y)
	{
		int nextX = 0, nextY = 0;
		// GetNext writes the next cell through its ref parameters.
		new LinkedTileSet(4, 8, round).GetNext(x, y, ref nextX, ref nextY);
		return (nextX, nextY);
	}

	[Fact]
	public void ShuffleKeepsEachPicturesCountPlaceAndSprite()
	{
		Engine.LoadScene("Play");
		Player.Wait(0.1f);
		List<Unit> units = Table.GetAllUnitAvailable();
		string counts = string.Join(",", units.Select(u => u.UnitID).OrderBy(id => id));
		string places = string.Join(",", units.Select(u => u.TableX + ":" + u.TableY));
		string board = Board();
		// After Shuffle the board differs, while every picture keeps its count, every place stays
		// filled and each sprite matches its new picture.
		Table.Shuffle();
		Assert.NotEqual(board, Board());
		Assert.Equal(counts, string.Join(",", units.Select(u => u.UnitID).OrderBy(id => id)));
		Assert.Equal(places, string.Join(",", units.Select(u => u.TableX + ":" + u.TableY)));
		Assert.All(units, u => Assert.Same(Play.SpriteCollection.SpriteList[u.UnitID], u.GetComponent<SpriteRenderer>().sprite));
	}

	[Fact]
	public void CreateLevelFillsEveryCellWithPicturesInPairs()
	{
		Level level = Level.CreateLevel(new LevelLoadDescriptor { NumRow = 7, NumCol = 14, UniqueUnitCount = 27, Round = 1, Mode = DifficultyMode.Normal });
		// 7 by 14 gives 98 distinct cells, and each picture appears an even number of times.
		Assert.Equal(98, level.UnitReferences.Select(u => u.TableX + u.TableY * 14).Distinct().Count());
		Assert.All(level.UnitReferences, u => Assert.InRange(u.TableX, 0, 13));
		Assert.All(level.UnitReferences.GroupBy(u => u.UnitID), g => Assert.Equal(0, g.Count() % 2));
		Assert.Equal(27, level.UnitReferences.Select(u => u.UnitID).Distinct().Count());
		// The time limit scales with the cell count: 98 × 360 / 128 = 275.625 seconds.
		Assert.Equal(98 * 360f / 128f, level.TimeLimit);
	}

	[Fact]
	public void ASaveGivesBackTheSameLevelUnlessItIsLostOrUnreadable()
	{
		Level level = Layout("AB", "BA");
		level.Score = 70;
		level.TimeRemain = 12.5f;
		level.Save();
		Assert.True(Variables.SavedGameAvailable);
		Level loaded = Level.LoadSaved();
		Assert.Equal(70, loaded.Score);
		Assert.Equal(12.5f, loaded.TimeRemain);
		Assert.Equal(Layout("AB", "BA").UnitReferences.Select(u => u.UnitID + "@" + u.TableX + u.TableY), loaded.UnitReferences.Select(u => u.UnitID + "@" + u.TableX + u.TableY));

		// A level marked Lost does not overwrite the save, so the stored score stays 70.
		loaded.Lost = true;
		loaded.Score = 80;
		loaded.Save();
		Assert.Equal(70, Level.LoadSaved().Score);

		// A save whose score field is not a number loads as null.
		G.Preference.SetString("saved", "<Level><Score>x</Score></Level>");
		Assert.Null(Level.LoadSaved());
	}

	[Fact]
	public void BestScoreIsRaisedOnlyByAHigherScore()
	{
		BestScoreManager.SaveBestScore(50);
		BestScoreManager.SaveBestScore(30);
		Assert.Equal(50, PlayerPrefs.GetInt("BestScore"));
	}

	[Fact]
	public void ANarrowScreenGetsFewerColumnsAndRowsFromItsSize()
	{
		// At 640 by 360, Normal gets 10 columns, 4 rows and 17 pictures.
		Screen.SetResolution(640, 360, false);
		PikachuTool.SetNormalMode();
		LevelLoadDescriptor descriptor = Variables.LevelLoadDescriptor;
		Assert.Equal(10, descriptor.NumCol);
		Assert.Equal(4, descriptor.NumRow);
		Assert.Equal(17, descriptor.UniqueUnitCount);
	}

	[Fact]
	public void AProgressIsDoneOnceWhenCompletedWithEveryChildDoneAndNoLock()
	{
		int done = 0;
		PiProgress progress = new PiProgress(this);
		PiProgress child = new PiProgress(this);
		progress.OnDone += () => done++;
		progress.Start();
		child.Start();
		progress.AddChild(child);
		// The lock holds back OnDone even after the progress and its child are complete; unlocking
		// fires it once, and completing again does not fire it a second time.
		progress.Lock(this);
		progress.CompleteSelf();
		child.CompleteSelf();
		Assert.Equal(0, done);
		progress.Unlock(this);
		Assert.Equal(1, done);
		progress.CompleteSelf();
		Assert.Equal(1, done);

		PiProgress waiting = new PiProgress(this);
		waiting.OnDone += () => done++;
		waiting.Start();
		// A child that was never started or completed keeps its parent from being done.
		waiting.AddChild(new PiProgress(this));
		waiting.CompleteSelf();
		Assert.Equal(1, done);
	}

	[Fact]
	public void AHandlerThatRemovesItselfStillLetsTheOthersRun()
	{
		List<string> calls = new List<string>();
		System.Action<PiEvent> once = null;
		// The handler removes itself while the event is being raised, yet the other handler still
		// gets "a", and "b" reaches only the remaining one.
		once = e =>
		{
			calls.Add("once");
			G.RemoveEventHandler("Test", once);
		};
		G.AddEventHandler("Test", once);
		G.AddEventHandler("Test", e => calls.Add((string)e.Args));
		G.RaiseEvent("Test", null, "a");
		G.RaiseEvent("Test", null, "b");
		Assert.Equal(new[] { "once", "a", "b" }, calls);
	}
}
