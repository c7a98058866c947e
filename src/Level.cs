/*
 * Builds, saves and restores the state of one round of a pair-matching board. CreateLevel turns a
 * LevelLoadDescriptor into a grid of UnitReference pairs with tile ids, positions, counters and a
 * time limit. Save writes the whole object as XML under the preference key "saved" and sets
 * Variables.SavedGameAvailable. LoadSaved reads it back and clears that flag on success, while
 * DeleteSavedData removes the key and clears the flag.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pi;

public class Level {
	
	public float TimeLimit;
	public float TimeRemain;
	public int Score;
	public bool Won;
	public bool Lost;
	public int LevelRound;
	public DifficultyMode DifficultyMode;
	public int RemainUnitCount;
	
	public int NumRow, NumCol;
	public int HintRemain;
	public int HintUsed;
	public int ShuffleRemain;
	public int ShuffleUsed;

	public readonly List<UnitReference> UnitReferences;
	public int[] UnitIndices;
	public int UniqueUnitCount;
	
	/// <summary>
	/// XmlSerializer needs this public parameterless constructor to rebuild a Level in LoadSaved.
	/// </summary>
	public Level()
	{
		UnitReferences = new List<UnitReference>();
	}

	private Level(int numRow, int numCol) {
		this.NumRow = numRow;
		this.NumCol = numCol;
		UnitReferences = new List<UnitReference>();
	}

	public void Save()
	{
		// A lost round is never written, so any earlier save stays as it was.
		if (Lost)
		{
			return;
		}
		XmlSerializer serializer = new XmlSerializer(typeof(Level));
		StringWriter stream = new StringWriter();
		serializer.Serialize(stream, this);
		G.Preference.SetString("saved", stream.ToString());	
		Variables.SavedGameAvailable = true;
	}

	public static Level LoadSaved()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(Level));
		UnityEngine.Debug.Log("Load saved:" + G.Preference.GetString("saved", string.Empty).Length + ":");
		object savedLevel;
		using (TextReader reader = new StringReader(G.Preference.GetString("saved", string.Empty)))
		{
			// A missing key yields an empty string, which fails to parse and lands in the catch.
			// The error is logged, null is returned and SavedGameAvailable is left unchanged.
			try {
				savedLevel = serializer.Deserialize(reader);
			} catch (Exception e) {
				UnityEngine.Debug.LogException(e);
				return null;
			}
		}
		// Only a successful read clears the flag.
		Variables.SavedGameAvailable = false;
		return (Level)savedLevel;
	}

	public static void DeleteSavedData()
	{
		G.Preference.DeleteKey("saved");
		Variables.SavedGameAvailable = false;
	}
	
	public static Level CreateLevel(LevelLoadDescriptor descriptor)
	{
		int numCol = descriptor.NumCol;
		int numRow = descriptor.NumRow;

		Level level = new Level(numRow, numCol);
		level.LevelRound = descriptor.Round;
		
		List<int> uniqueUnitPosition = new List<int>();
		// With CollectUnitSetRandom the candidate ids start as all of 0..MaxUniqueCount-1, and
		// random ones are removed until UniqueUnitCount remain. Otherwise they are just
		// 0..UniqueUnitCount-1.
		int numOfPuzzles = Variables.CollectUnitSetRandom ? Variables.MaxUniqueCount : descriptor.UniqueUnitCount;
		for (int i = 0; i < numOfPuzzles; i++)
		{
			uniqueUnitPosition.Add(i);
		}
		if (Variables.CollectUnitSetRandom)
		{
			for (int i = 0, toRemove = numOfPuzzles - descriptor.UniqueUnitCount; i < toRemove; i++)
			{
				uniqueUnitPosition.RemoveAt(UnityEngine.Random.Range(0, uniqueUnitPosition.Count));
			}
		}
		uniqueUnitPosition.Shuffle();

		level.UnitIndices = uniqueUnitPosition.ToArray();
		
		int targetCount = numRow * numCol;
		List<UnitReference> tmpUnitRefs = new List<UnitReference>();
		// Each step adds two references with the same id, cycling through UnitIndices, so every id
		// appears an even number of times. Example: a 4x4 board with 3 unique ids gives 8 pairs,
		// using positions 0,1,2,0,1,2,0,1 of UnitIndices.
		for (int i = 0; i < targetCount; i += 2)
		{
			int index = i / 2 % descriptor.UniqueUnitCount;
			tmpUnitRefs.Add(new UnitReference(level.UnitIndices[index]));
			tmpUnitRefs.Add(new UnitReference(level.UnitIndices[index]));
		}
		tmpUnitRefs.Shuffle();

		// Cells are filled row by row, each taking a random remaining reference. UnitReferences
		// therefore ends in row-major order, with entry y*numCol+x holding TableX=x and TableY=y.
		for (int y = 0; y < numRow; y++)
		{
			for (int x = 0; x < numCol; x++)
			{
				int tmpIndex = UnityEngine.Random.Range(0, tmpUnitRefs.Count);
				tmpUnitRefs[tmpIndex].TableX = x;
				tmpUnitRefs[tmpIndex].TableY = y;
				level.UnitReferences.Add(tmpUnitRefs[tmpIndex]);
				tmpUnitRefs.RemoveAt(tmpIndex);
			}
		}
		level.Score = descriptor.Score;
		level.HintRemain = descriptor.Hint;
		level.ShuffleRemain = descriptor.Shuffle;
		level.DifficultyMode = descriptor.Mode;
		level.RemainUnitCount = targetCount;
		level.UniqueUnitCount = descriptor.UniqueUnitCount;
		// The limit scales with the cell count: 128 cells get exactly DefaultTimeLimit, and a
		// 64-cell board gets half of it.
		level.TimeLimit = level.TimeRemain = numRow * numCol * Variables.DefaultTimeLimit / 128f; //128 box for 360
		return level;
	}

	/// <summary>
	/// Only empties the reference list; all other fields keep their values.
	/// </summary>
	public void Destroy()
	{
		UnitReferences.Clear();
	}
}
