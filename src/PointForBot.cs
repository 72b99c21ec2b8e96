using UnityEngine;


/// <summary>
/// Flags describing one move target.
/// </summary>
public class TargetPoint
{
	public bool isSingleOppChecker;
	public bool isFromBiggerDice;

}

/// <summary>
/// Pairs a source point with a destination point.
/// </summary>
public class ExNext
{
	public PointsController exPoint;
	public PointsController nextPoint;
}
