/*
 * Holds a grid of matching tiles, sizes and places them on screen, and decides whether two tiles
 * of the same ID can be joined by at most three straight segments through empty cells or the
 * always-empty ring just outside the grid. Create builds one template per ID and then the grid.
 * HandleUnitTouch selects pairs and raises ConnectUnit, after which touches stay ignored until
 * CompleteConnect scores, applies gravity and shuffles until a connectable pair exists. CanConnect
 * writes its route into Path, and GetHint calls it too, so Path ends up holding the latest
 * successful route.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitTable{	
	public bool IgnoreTouch;
	public event ConnectUnitHandler ConnectUnit;
	
	public UnitTable(){}

	/// <summary>
	/// Collects the non-empty cells in the array's row-major order, TableY outer and TableX inner.
	/// </summary>
	public List<Unit> GetAllUnitAvailable(){
		List<Unit> res = new List<Unit>();		
		foreach(Unit u in Units){
			if(u != null){
				res.Add(u);
			}
		}			
		return res;		
	}

    Level _level;
    LinkedTileSet _linkedTileSet;
	/// <summary>
	/// Indexed [TableY, TableX], and null marks an empty cell. Coordinates -1, NumRow and NumCol
	/// are never stored; they act as the empty ring used for routes.
	/// </summary>
	Unit[,] Units;
    /// <summary>
    /// One inactive template per unit ID, indexed by that ID and cloned for every placed unit.
    /// </summary>
    private GameObject[] Samples;
	public int NumRow, NumCol;
	/// <summary>
	/// First unit of the pair being selected; null while nothing is selected.
	/// </summary>
	Unit currentActiveUnit;
	public Vector2 UnitSize;

	public void Clear()
	{
        // Placed unit objects under the container are not destroyed here; only the array reference
        // is dropped, while the templates are destroyed below.
        Units = null;
        currentActiveUnit = null;

        if (Samples != null)
        {
            for (int i = 0; i < Samples.Length ; i++)
            {
                UnityEngine.Object.Destroy(Samples[i]);
            }
        }
        Samples = null;
	}

    public void Create(Level level, SpriteCollection spriteCollection, GameObject container)
    {
        Clear();

        // Store infos
		NumRow = level.NumRow;
		NumCol = level.NumCol;
        _level = level;
        _linkedTileSet = new LinkedTileSet(NumRow, NumCol, _level.LevelRound);

        // Calculate sizes
		Vector3 originUnitSize = spriteCollection.SpriteList[0].bounds.size;
		Camera c = Camera.main;
		// Screen width in world units is 2 * aspect * orthographicSize, and dividing by NumCol +
		// 0.5 leaves a quarter cell on each side. Example: size 5, aspect 0.5625, full canvas
		// width and 8 columns give 5.625 / 8.5 ≈ 0.662 per cell.
		float worldWidth = 2 * c.aspect * c.orthographicSize * Variables.PlayCanvas.width / (NumCol + 0.5f); // margin = unit * 0.25 at both right and left of screen
        // Same example with the 0.92 canvas height: 9.2 - 0.331 = 8.869, so 12 rows are each about
        // 0.739 tall, and cells need not be square.
        float worldHeight = 2 * c.orthographicSize * Variables.PlayCanvas.height - 0.5f * worldWidth;  // margin = unit * 0.25 at both up and down of screen
        float heightPerRow = worldHeight / NumRow;
		UnitSize = new Vector2(worldWidth, heightPerRow);

		float scaleFactorX = worldWidth / originUnitSize.x;
		GameObject unitSample = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>(SwitchTheme.getUnitSample())) as GameObject;
		// Scaled uniformly by width; the height difference goes to the unit's background as a
		// ratio instead.
		unitSample.transform.localScale = new Vector3(scaleFactorX, scaleFactorX, 1);
		unitSample.GetComponent<Unit>().SetBackgroundRatio(heightPerRow / worldWidth);

        // Build samples
        BuildSamples(spriteCollection, unitSample);

        // Release memories
        UnityEngine.Object.Destroy(unitSample);

        // Build units
        Units = new Unit[NumRow, NumCol];
        foreach (UnitReference unitReference in level.UnitReferences)
        {
            // UnitID indexes Samples, so it must lie in 0 to MaxUniqueCount - 1. Templates are
            // inactive, hence SetActive on each clone.
            GameObject go = UnityEngine.Object.Instantiate(Samples[unitReference.UnitID]) as GameObject;
            go.transform.parent = container.transform;
            go.SetActive(true);
			Unit unit = go.GetComponent<Unit>();
            unit.UnitReference = unitReference;
            unit.UnitTable = this;
            Units[unitReference.TableY, unitReference.TableX] = unit;
        }

        // Update position
        foreach (Unit u in Units)
        {
            if (u != null)
            {
                u.transform.localPosition = TableCoordToLocalPos(u.TableX, u.TableY);
            }
        }
    }	

	/// <summary>
	/// Precondition: a connectable pair must exist, since GetHint otherwise returns nulls.
	/// CompleteConnect keeps this true by shuffling unless it raised LevelStuck.
	/// </summary>
	public void ShowHint()
	{
		Pi.G.RaiseEvent("PreHinting");
		KeyValuePair<Unit, Unit> hint = GetHint();
		hint.Key.BeginHinting();
		hint.Value.BeginHinting();
	}
	/// <summary>
	/// Touching the selected unit again does nothing; touching a unit that cannot connect moves the
	/// selection to it.
	/// </summary>
	public void HandleUnitTouch(Unit unit)
	{
		if(IgnoreTouch)
		{
			return;
		}
		if(currentActiveUnit == null)
		{
			SetActive(unit, true);
			currentActiveUnit = unit;
		}
		else if(currentActiveUnit != unit)
		{
			if(CanConnect(currentActiveUnit, unit))
			{
				// Blocks touches until CompleteConnect clears the flag; currentActiveUnit also
				// stays set until then.
				IgnoreTouch = true;
				SetActive(unit, false);
                SetActive(currentActiveUnit, false);
				if (ConnectUnit != null)
				{					
					ConnectUnit(currentActiveUnit, unit);					
					// The sound plays only when some ConnectUnit handler is attached.
					SoundManager.PlaySFX("onet_good");
				}
				Pi.G.RaiseEvent("OnUnitConnected");
			}
			else{
				SetActive(currentActiveUnit, false);
				SetActive(unit, true);
				currentActiveUnit = unit;
			}
		}
	}
    public List<Vector3> Path = new List<Vector3>();
	public void CompleteConnect()
	{
		_level.Score += Variables.ScorePerConnect;
        // "D6" pads to six digits, so a score of 120 is published as "000120".
        Pi.G.SetVar("CurrentScore", _level.Score.ToString("D6"));
		
		if(_level.RemainUnitCount > 0)
		{
			ApplyGravity();
			
			KeyValuePair<Unit, Unit> hint = GetHint();			
			bool shuffle = false;
			if(hint.Key == null)
			{
				// Here the method returns with IgnoreTouch still true, so touches stay blocked.
				if(_level.ShuffleRemain == 0)
				{
					Pi.G.RaiseEvent("LevelStuck");
					return;
				}
				
				// Shuffles repeat until GetHint finds a pair, yet the whole run costs one
				// ShuffleRemain.
				do 
				{
					Shuffle();
                    shuffle = true;
					hint = GetHint();
				} while (hint.Key == null);				
			}
			if (shuffle)
            {
                _level.ShuffleRemain--;
                _level.ShuffleUsed++;
                Pi.G.SetVar("ShuffleRemain", _level.ShuffleRemain.ToString());
            }
			
			currentActiveUnit = null;
			IgnoreTouch = false;
		}
		else
		{
			Pi.G.RaiseEvent("LevelClear");			
		}
	}
	
	/// <summary>
	/// Tries routes with the fewest turns first: straight, one corner, then two corners. For two
	/// corners it steps outward from u1 one cell at a time in four directions and tries a
	/// one-corner route from each free cell. On success Path holds u1, each corner and u2; on
	/// failure it holds only u1.
	/// </summary>
	bool CanConnect(Unit u1, Unit u2)
	{
		if(u1.UnitID != u2.UnitID)
		{
			return false;
		}
		
		Path.Clear();
        Path.Add(u1.transform.localPosition);
		if(CanConnectOneLine(u1.TableX, u1.TableY, u2))
        {
            Path.Add(u2.transform.localPosition);
			return true;
        }

        Vector3 point = Vector3.zero;
		if(CanConnectTwoLine(u1.TableX, u1.TableY, u2, ref point))
        {
            Path.Add(point);
            Path.Add(u2.transform.localPosition);
			return true;
        }				

		int d = 0;	
		bool up = true, down = true, left = true, right = true;
		do 
		{			
			++d;
			
			if(up)
			{				
                int tableY = u1.TableY + d;
				// A direction stops at an occupied cell or once past the ring. Example with 12
				// rows: from TableY 10, d = 2 reaches ring row 12, which is never indexed and
				// counts as empty; d = 3 gives 13 and stops.
				if(tableY > NumRow || (tableY < NumRow && Units[tableY, u1.TableX] != null))
				{
					up = false;
				}
                else if (CanConnectTwoLine(u1.TableX, tableY, u2, ref point))
				{
                    Path.Add(TableCoordToLocalPos(u1.TableX, tableY));
                    Path.Add(point);
                    Path.Add(u2.transform.localPosition);
					return true;
				}
			}
			if(down)
			{			
                int tableY = u1.TableY - d;
				if(tableY < -1 || (tableY > -1 && Units[tableY, u1.TableX] != null))
				{
					down = false;
				}
                else if (CanConnectTwoLine(u1.TableX, tableY, u2, ref point))
				{
                    Path.Add(TableCoordToLocalPos(u1.TableX, tableY));
                    Path.Add(point);
                    Path.Add(u2.transform.localPosition);
					return true;
				}		
			}
			if(left)
			{			
                int tableX = u1.TableX - d;
				if(tableX < -1 || (tableX > -1 && Units[u1.TableY, tableX] != null))
				{
					left = false;
				}
				else if(CanConnectTwoLine(tableX, u1.TableY, u2, ref point))
				{
                    Path.Add(TableCoordToLocalPos(tableX, u1.TableY));
                    Path.Add(point);
                    Path.Add(u2.transform.localPosition);
					return true;
				}
			}			
			if(right)
			{
                int tableX = u1.TableX + d;
				if(tableX > NumCol || (tableX < NumCol && Units[u1.TableY, tableX] != null))
				{
					right = false;
				}
                else if (CanConnectTwoLine(tableX, u1.TableY, u2, ref point))
				{
                    Path.Add(TableCoordToLocalPos(tableX, u1.TableY));
                    Path.Add(point);
                    Path.Add(u2.transform.localPosition);
					return true;
				}
			}
		} while (up || down || left || right);
		
		return false;		
	}
	
	/// <summary>
	/// On a ring column only the corner on toUnit's row is tried, and on a ring row only the corner
	/// in toUnit's column, since the ring itself is always empty. Inside the grid the corner must
	/// be empty and both legs clear.
	/// </summary>
	bool CanConnectTwoLine(int tableX, int tableY, Unit toUnit, ref Vector3 changePoint)
	{
		if(tableX == -1 || tableX == NumCol) {
			if(CanConnectOneLine(tableX, toUnit.TableY, toUnit)){
                changePoint = TableCoordToLocalPos(tableX, toUnit.TableY);
                return true;
            }
		}
        else if (tableY == -1 || tableY == NumRow)
        {
            if (CanConnectOneLine(toUnit.TableX, tableY, toUnit))
            {
                changePoint = TableCoordToLocalPos(toUnit.TableX, tableY);
                return true;
            }
        }
		else 
		{
			// This corner shares the start's column and toUnit's row; the next one shares toUnit's
			// column and the start's row.
			if(Units[toUnit.TableY, tableX] == null && CanConnectOneLine(tableX, toUnit.TableY, toUnit) && CanConnectOneLine(tableX, toUnit.TableY, tableX, tableY))
            {
                changePoint = TableCoordToLocalPos(tableX, toUnit.TableY);
                return true;
            }
            else if (Units[tableY, toUnit.TableX] == null && CanConnectOneLine(toUnit.TableX, tableY, toUnit) && CanConnectOneLine(toUnit.TableX, tableY, tableX, tableY))
            {
                changePoint = TableCoordToLocalPos(toUnit.TableX, tableY);
                return true;
            }			
		}
		return false;
	}
	
	bool CanConnectOneLine(int tableX, int tableY, Unit toUnit)
	{
		return CanConnectOneLine(tableX, tableY, toUnit.TableX, toUnit.TableY);
	}
	/// <summary>
	/// Checks only cells strictly between the ends, so occupied endpoints, adjacent cells and
	/// identical points pass; ends that share neither row nor column fail.
	/// </summary>
	bool CanConnectOneLine(int tableX, int tableY, int toTableX, int toTableY)
	{
		if(tableX == toTableX)
		{
			int min = Mathf.Min(tableY, toTableY);
			int max = Mathf.Max(tableY, toTableY);
			for(int y = min + 1 ; y < max ; ++y)
			{
				if(Units[y, tableX] != null)
				{
					return false;
				}
			}
			return true;
		}
		else if(tableY == toTableY)
		{
			int min = Mathf.Min(tableX, toTableX);
			int max = Mathf.Max(tableX, toTableX);
			for(int x = min + 1 ; x < max ; ++x)
			{
				if(Units[tableY, x] != null)
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	public void RemoveUnit(Unit unit)
	{
        // The cell is freed at once, so gravity and route checks in CompleteConnect see it empty
        // while the disappear effect runs.
        _level.UnitReferences.Remove(unit.UnitReference);
		_level.RemainUnitCount--;
        Units[unit.TableY, unit.TableX] = null;
		unit.BeginDisappear();
	}	
	
	void SetActive(Unit unit, bool active)
	{	  
        if (active)
        {
            unit.Focus();
        }
        else
        {
            unit.UnFocus();
        }
	}
	
    void BuildSamples(SpriteCollection spriteCollection, GameObject unitSample)
	{
		// Every ID below MaxUniqueCount gets a template, so spriteCollection needs at least that
		// many sprites.
		int uniqueCount = Variables.MaxUniqueCount;
		Samples = new GameObject[uniqueCount];
		for(int i = 0 ; i < uniqueCount ; ++i)
		{
			Samples[i] = UnityEngine.Object.Instantiate(unitSample) as GameObject;
			Samples[i].SetActive(false);
            Samples[i].GetComponent<Unit>().UnitReference = new UnitReference(i);
            Samples[i].GetComponent<SpriteRenderer>().sprite = spriteCollection.SpriteList[i];
		}
        Pi.G.RaiseEvent("SamplesCreated", this, Samples);
	}
	
	/// <summary>
	/// Shuffling the first unit's order varies which pair is hinted; the second unit is scanned in
	/// array order. Returns a pair of nulls when nothing connects, and overwrites Path.
	/// </summary>
	public KeyValuePair<Unit, Unit> GetHint()
	{		
		List<Unit> cs = GetAllUnitAvailable();
		Pi.ListExtensions.Shuffle(cs);
		
		foreach(Unit c1 in cs)
		{
			foreach(Unit c2 in Units)
			{
				if(c2 == null || c1 == c2 || c1.UnitID != c2.UnitID)
				{
					continue;
				}
				
				if(CanConnect(c1, c2))
				{
					return new KeyValuePair<Unit, Unit>(c1, c2);
				}
			}
		}
		return new KeyValuePair<Unit, Unit>(null, null);
	}

	/// <summary>
	/// Each unit keeps moving to the cell GetNext gives while that cell is empty, and its position
	/// snaps at once. Full passes repeat until none moves, because a unit blocked early may be
	/// freed when a later one moves. Where units go depends on the LinkedTileSet built from the
	/// level round.
	/// </summary>
	void ApplyGravity()
	{
		List<Unit> availableUnits = GetAllUnitAvailable();		
		int newTableX = 0, newTableY = 0;
		bool changed = true;
		bool hasNext = false;
		while(changed)
        {
            changed = false;
			foreach(Unit unit in availableUnits)
			{
				do 
				{
					_linkedTileSet.GetNext(unit.TableX, unit.TableY, ref newTableX, ref newTableY);
					if(Units[newTableY, newTableX] == null)
					{
                        changed = true;
						hasNext = true;
						// The old cell is cleared before the new one is filled, so the unit is
						// never in two cells.
						Units[unit.TableY, unit.TableX] = null;
						unit.TableX = newTableX;
						unit.TableY = newTableY;
						Units[newTableY, newTableX] = unit;
						unit.transform.localPosition = TableCoordToLocalPos(unit.TableX, unit.TableY);
					}
					else {
						hasNext = false;
					}
				} while (hasNext);
			}
		}
	}

    public void Shuffle()
    {
        SoundManager.PlaySFX("onet_random");		
		List<Unit> availableUnits = GetAllUnitAvailable();
		
		Unit u1, u2;
		int tempUnitId;
		Sprite tempSprite;
		// Makes 49 random swaps of ID and sprite, not of position, so each ID keeps its tile
		// count. A draw of the same index wastes that iteration, and with fewer than two units
		// nothing changes.
		for(int loop = 1; loop < 50; loop++)
		{
			int index1 = Random.Range(0, availableUnits.Count);
			int index2 = Random.Range(0, availableUnits.Count);
			if(index1 == index2)
			{
				continue;
			}
			u1 = availableUnits[index1];
			u2 = availableUnits[index2];
			tempUnitId = u1.UnitID;
			tempSprite = u1.GetComponent<SpriteRenderer>().sprite;
			u1.UnitID = u2.UnitID;
			u1.GetComponent<SpriteRenderer>().sprite = u2.GetComponent<SpriteRenderer>().sprite;
			u2.UnitID = tempUnitId;
			u2.GetComponent<SpriteRenderer>().sprite = tempSprite;
		}
    }

	Vector3 TableCoordToLocalPos(int tableX, int tableY)
	{
		// Gives cell centers relative to the grid's middle, with y falling as TableY grows.
		// Example with 8 columns: TableX 0 gives -3.5 widths, and ring column -1 gives -4.5.
		return new Vector3((tableX + 0.5f - NumCol * 0.5f) * UnitSize.x, (-tableY - 0.5f + NumRow * 0.5f) * UnitSize.y , 0);
	}
}
