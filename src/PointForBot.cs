/*
 * Plain data holders. PointForBot is a snapshot of one board point for bot logic, giving its
 * owner, id and stack size. TargetPoint carries two flags and ExNext a pair of points.
 */
using UnityEngine;


public class TargetPoint
{
	public bool isSingleOppChecker;
	public bool isFromBiggerDice;

}

public class ExNext
{
	public PointsController exPoint;
	public PointsController nextPoint;
}


public class PointForBot
{
    public PlayerID? owner;
    public PointId pointId;
    public int checkerStackCount;
    public bool singleCheckerCollectedByBiggerDice;
    /// <summary>
    /// Defaults are PlayerB as owner, P99 as id and an empty stack; an object initializer keeps
    /// those for any field it does not set.
    /// </summary>
    public PointForBot(PlayerID _playerId = PlayerID.PlayerB, PointId _pointId = PointId.P99, int _checkerStackCount = 0, bool _singleCheckerCollectedByBiggerDice = false)
    {

        owner = _playerId;
        pointId = _pointId;
        checkerStackCount = _checkerStackCount;
        singleCheckerCollectedByBiggerDice = _singleCheckerCollectedByBiggerDice;
    }
}
