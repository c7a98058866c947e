using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Pi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine, clean PlayerPrefs in a temporary file and a fixed seed, and
/// reads what the game printed from Log.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly string _prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
	private readonly TextWriter _console = Console.Out;
	protected readonly StringWriter Log = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(Log);
		if (G.Audio.IsSFXMuted)
			G.Audio.MuteSFX();
		if (G.Audio.IsMusicMuted)
			G.Audio.MuteMusic();
		UnityEngine.Random.seed = 1;
		Screen.SetResolution(1280, 720, false);
		Scenes.Register();
		Restart(null);
	}

	public void Dispose()
	{
		Console.SetOut(_console);
		File.Delete(_prefs);
	}

	/// <summary>
	/// Starts the game again on the same PlayerPrefs file.
	/// </summary>
	protected void Restart(string scene)
	{
		Engine.Reset();
		Variables.LevelLoadDescriptor = null;
		Variables.CurrentLevel = null;
		PlayerPrefs.Open(_prefs);
		if (scene != null)
			Engine.LoadScene(scene);
	}

	protected static Level Layout(params string[] rows)
	{
		Level level = new Level { NumRow = rows.Length, NumCol = rows[0].Length, LevelRound = 1, TimeLimit = 100, TimeRemain = 100, HintRemain = 9, ShuffleRemain = 9 };
		for (int y = 0; y < rows.Length; y++)
			for (int x = 0; x < rows[y].Length; x++)
				if (rows[y][x] != '.')
					level.UnitReferences.Add(new UnitReference(rows[y][x] - 'A') { TableX = x, TableY = y });
		level.RemainUnitCount = level.UnitReferences.Count;
		level.UniqueUnitCount = level.UnitReferences.Select(u => u.UnitID).Distinct().Count();
		return level;
	}

	/// <summary>
	/// Saves the level and resumes it, as the menu's Resume does, until the tiles have dropped in.
	/// </summary>
	protected static void Resume(Level level)
	{
		level.Save();
		new LevelLoadDescriptor { LoadSaved = true }.Send();
		Engine.LoadScene("Play");
		Player.Wait(2.5f);
	}

	protected static UnitTable Table
	{
		get { return Play.UnitTable; }
	}

	protected static PlayActivity Play
	{
		get { return UnityEngine.Object.FindObjectsOfType<PlayActivity>()[0]; }
	}

	protected static string Top
	{
		get { return UnityEngine.Object.FindObjectsOfType<PiApp>()[0].Top.name; }
	}

	protected static string Message
	{
		get { return MessageDisplay.Instance.Label.text; }
	}

	protected static string Board()
	{
		return string.Join(" ", Table.GetAllUnitAvailable().Select(u => u.TableX + "," + u.TableY + ":" + u.UnitID));
	}

	protected static bool Hinting(Unit unit)
	{
		return Player.Field<bool>(unit, "_isHinting");
	}

	protected static void Connect(Unit first, Unit second)
	{
		int x = second.TableX, y = second.TableY;
		Player.Tap(first.TableX, first.TableY);
		Player.Tap(x, y);
		Player.Wait(0.5f);
	}

	protected int Count(string line)
	{
		return Log.ToString().Split('\n').Count(l => l.TrimEnd() == line);
	}
}
