/*
 * Plain tile data: an id plus the grid column and row, kept in Level.UnitReferences.
 */
using UnityEngine;

public class UnitReference {
	
	public int UnitID;
	
	public int TableX;
	public int TableY;
	
	public UnitReference()
	{
	}
	public UnitReference(int unitId)
	{
		this.UnitID = unitId;
	}
}
