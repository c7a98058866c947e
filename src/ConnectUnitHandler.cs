/// <summary>
/// A handler type that takes two units and returns nothing.
/// </summary>
public delegate void ConnectUnitHandler(Unit u1, Unit u2);
