/*
 * Serializable pairing of a PointId with a starting count.
 */
using System;

[Serializable]
public class InitHolderNode
{
    public PointId pointId;
    public int startCount;
}
