/*
 * One undo record on gameController.playedStack: the die or dice used, the checker moved and its
 * old and new points, any checker it hit, and whether it was a bar entry (null ownerOld) or a
 * bear-off (null ownerNew).
 */
using System.Collections.Generic;
using UnityEngine;

public class Played
{
    public int dicePlayed;
    public Checker checkerPlayed;
    public PointsController ownerOld;
    public PointsController ownerNew;
    public Checker checkerHit;
    public bool isPutChecker;
    public bool isCollectChecker;
    public List<int> multiDiceList;
    public Played(int _dice = 0, Checker _checkerPlayed = null, PointsController _ownerOld = null, PointsController _ownerNew = null, Checker _checkerHit = null, bool _isPutChecker = false, bool _isCollectChecker = false, List<int> _multiDiceList = null)
    {
        dicePlayed = _dice;
        checkerPlayed = _checkerPlayed;
        ownerOld = _ownerOld;
        ownerNew = _ownerNew;
        checkerHit = _checkerHit;
        isPutChecker = _isPutChecker;
        isCollectChecker = _isCollectChecker;
        multiDiceList = _multiDiceList;
    }
}
