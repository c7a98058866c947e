/*
 * Holds a movement direction for each board cell and answers, through GetNext, which neighbouring
 * cell a tile at a given cell would move into. The constructor picks one of 21 layouts from the
 * round number. Each layout paints rectangular zones with a direction via
 * SetZoneGravityExceptImmune, which also resets the zone's edge in that direction to Zero so
 * movement stops there. The table is indexed [row, column], while GetNext takes x before y.
 */
using UnityEngine;

public class LinkedTileSet
{
	private int _numRow;
	private int _numCol;
	private Gravity[,] _table;
	
	public LinkedTileSet (int numRow, int numCol, int levelRound)
	{
		this._numRow = numRow;
		this._numCol = numCol;
		this._table = new Gravity[numRow, numCol];
		this.SetLevelRound(levelRound);
	}
	
	private void SetLevelRound (int round)
	{
		// Rounds cycle every 21: rounds 1 and 22 use the default (no movement), rounds 21 and 42
		// map to case 21, and round 2 maps to case 2. A negative round leaves a negative remainder
		// and falls to the default.
		int roundRotation = round % 21;
		if (roundRotation == 0)
		{
			roundRotation = 21;
		}
		switch (roundRotation)
		{
		case 2:
			this.TakeAll(Gravity.Down);
			break;
		case 3:
			this.TakeAll(Gravity.Up);
			break;
		case 4:
			this.TakeAll(Gravity.Left);
			break;
		case 5:
			this.TakeAll(Gravity.Right);
			break;
		// In the two-zone layouts the second call covers the other half. For an odd size the Right
		// or Bottom half gets the extra column or row; for example, 9 rows split into rows 0-3 and
		// 4-8.
		case 6:
			this.TakeLeft(Gravity.Left);
			this.TakeRight(Gravity.Right);
			break;
		case 7:
			this.TakeTop(Gravity.Up);
			this.TakeBottom(Gravity.Down);
			break;
		case 8:
			this.TakeLeft(Gravity.Right);
			this.TakeRight(Gravity.Left);
			break;
		case 9:
			this.TakeTop(Gravity.Down);
			this.TakeBottom(Gravity.Up);
			break;
		case 10:
			this.TakeTop(Gravity.Left);
			this.TakeBottom(Gravity.Right);
			break;
		case 11:
			this.TakeTop(Gravity.Right);
			this.TakeBottom(Gravity.Left);
			break;
		case 12:
			this.TakeLeft(Gravity.Up);
			this.TakeRight(Gravity.Down);
			break;
		case 13:
			this.TakeLeft(Gravity.Down);
			this.TakeRight(Gravity.Up);
			break;
		case 14:
			this.TakeLeft(Gravity.Up);
			this.TakeRight(Gravity.Left);
			break;
		case 15:
			this.TakeTop(Gravity.Down);
			this.TakeBottom(Gravity.Right);
			break;
		// Row and column layouts alternate stripes one cell wide. TakeOddRow and TakeOddCol cover
		// indices 0, 2, 4 and so on; the Even versions cover 1, 3, 5 and so on.
		case 16:
			this.TakeEvenRow(Gravity.Right);
			this.TakeOddRow(Gravity.Zero);
			break;
		case 17:
			this.TakeEvenRow(Gravity.Zero);
			this.TakeOddRow(Gravity.Left);
			break;
		case 18:
			this.TakeEvenRow(Gravity.Right);
			this.TakeOddRow(Gravity.Left);
			break;
		case 19:
			this.TakeEvenCol(Gravity.Up);
			this.TakeOddCol(Gravity.Zero);
			break;
		case 20:
			this.TakeEvenCol(Gravity.Zero);
			this.TakeOddCol(Gravity.Down);
			break;
		case 21:
			this.TakeEvenCol(Gravity.Up);
			this.TakeOddCol(Gravity.Down);
			break;
		default:
			TakeAll(Gravity.Zero);
			break;
		}
	}
	
	private void TakeAll (Gravity gravity)
	{
		this.SetZoneGravityExceptImmune(new Zone(0, 0, this._numCol, this._numRow), gravity);
	}
	
	private void TakeLeft (Gravity gravity)
	{
		this.SetZoneGravityExceptImmune(new Zone(0, 0, this._numCol / 2, this._numRow), gravity);
	}
	
	private void TakeRight (Gravity gravity)
	{
		this.SetZoneGravityExceptImmune(
			new Zone(0, this._numCol / 2, this._numCol - this._numCol / 2, this._numRow), gravity);
	}
	
	private void TakeTop (Gravity gravity)
	{
		this.SetZoneGravityExceptImmune(new Zone(0, 0, this._numCol, this._numRow / 2), gravity);
	}
	
	private void TakeBottom (Gravity gravity)
	{
		this.SetZoneGravityExceptImmune(
			new Zone(this._numRow / 2, 0, this._numCol, this._numRow - this._numRow / 2), gravity);
	}
	
	private void TakeOddRow (Gravity gravity)
	{
		for (int i = 0; i < this._numRow; i += 2)
		{
			this.SetZoneGravityExceptImmune(new Zone(i, 0, this._numCol, 1), gravity);
		}
	}
	
	private void TakeEvenRow (Gravity gravity)
	{
		for (int i = 1; i < this._numRow; i += 2)
		{
			this.SetZoneGravityExceptImmune(new Zone(i, 0, this._numCol, 1), gravity);
		}
	}
	
	private void TakeOddCol (Gravity gravity)
	{
		for (int i = 0; i < this._numCol; i += 2)
		{
			this.SetZoneGravityExceptImmune(new Zone(0, i, 1, this._numRow), gravity);
		}
	}
	
	private void TakeEvenCol (Gravity gravity)
	{
		for (int i = 1; i < this._numCol; i += 2)
		{
			this.SetZoneGravityExceptImmune(new Zone(0, i, 1, this._numRow), gravity);
		}
	}
	
	/// <summary>
	/// Returns the one-cell-wide strip on the side the direction points to: the top row for Up,
	/// bottom row for Down, left column for Left and right column for Right. For Zero the whole
	/// zone comes back, which changes nothing since it is set to Zero anyway. Example:
	/// TakeLeft(Left) on 14 columns paints columns 0-6 Left, then column 0 Zero.
	/// </summary>
	private Zone GetImmuneZone (Zone inputZone, Gravity gravity)
	{
		switch (gravity)
		{
		case Gravity.Up:
			return new Zone(inputZone.Top, inputZone.Left, inputZone.Width, 1);
		case Gravity.Down:
			return new Zone(inputZone.MaxY, inputZone.Left, inputZone.Width, 1);
		case Gravity.Left:
			return new Zone(inputZone.Top, inputZone.Left, 1, inputZone.Height);
		case Gravity.Right:
			return new Zone(inputZone.Top, inputZone.MaxX, 1, inputZone.Height);
		default:
			return inputZone;
		}
	}
	
	/// <summary>
	/// Order matters: the full zone is painted first and the edge strip is overwritten second. If
	/// the order were swapped, the edge would keep the direction and GetNext would point past the
	/// zone. Later calls in SetLevelRound likewise overwrite earlier ones where zones overlap.
	/// </summary>
	private void SetZoneGravityExceptImmune (Zone zone, Gravity gravity)
	{
		this.SetZoneGravityAll(zone, gravity);
		this.SetZoneGravityAll(this.GetImmuneZone(zone, gravity), Gravity.Zero);
	}
	
	/// <summary>
	/// Covers Top..MaxY and Left..MaxX inclusive, so a zone with zero width or height paints
	/// nothing.
	/// </summary>
	private void SetZoneGravityAll (Zone zone, Gravity gravity)
	{
		for (int i = zone.Top; i <= zone.MaxY; i++)
		{
			for (int j = zone.Left; j <= zone.MaxX; j++)
			{
				this._table[i, j] = gravity;
			}
		}
	}
	
	/// <summary>
	/// Writes the neighbouring coordinates into the ref arguments, and a Zero cell returns its own
	/// coordinates unchanged. No bounds check is made, so coordinates outside the table make the
	/// array access throw.
	/// </summary>
	public void GetNext (int tableX, int tableY, ref int nextTableX, ref int nextTableY)
	{
		Gravity gravity = this._table[tableY, tableX];
		nextTableX = tableX;
		nextTableY = tableY;
		switch (gravity)
		{
		case Gravity.Up:
			nextTableY--;
			break;
		case Gravity.Down:
			nextTableY++;
			break;
		case Gravity.Left:
			nextTableX--;
			break;
		case Gravity.Right:
			nextTableX++;
			break;
		}
	}
	
	private struct Zone
	{
		public int Top;
		public int Left;
		public int Width;
		public int Height;
		public readonly int MaxX;
		public readonly int MaxY;
		/// <summary>
		/// MaxX and MaxY are the last covered column and row, inclusive: Left 3 with Width 4 gives
		/// MaxX 6.
		/// </summary>
		public Zone (int top, int left, int width, int height)
		{
			this.Top = top;
			this.Left = left;
			this.Width = width;
			this.Height = height;
			this.MaxX = this.Left + this.Width - 1;
			this.MaxY = this.Top + this.Height - 1;
		}
	}
	
	private enum Gravity
	{
		Zero,
		Up,
		Down,
		Left,
		Right
	}
}
