/*
 * Pure helpers for board points, bets and coin text are checked without starting the game. The
 * assembly attribute runs every test in turn, because the tests share Play's static state and
 * environment variables.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void PointHelpersMirrorTheBoard()
    {
        Assert.Equal(PointId.P23, PointId.P0.GetReverseId());
        Assert.Equal(PointId.P18, PointId.P5.GetReverseId());
        Assert.Equal(24, PointId.P0.GetCollectId());
        Assert.Equal(1, PointId.P23.GetCollectId());
    }

    [Fact]
    public void BetAndCoinHelpers()
    {
        Assert.Equal(1, 1.GetBetMultiply());
        // Multiplier 3 gives 4, the step used when a double is accepted.
        Assert.Equal(4, 3.GetBetMultiply());
        Assert.Equal("1K", 1999.LargeToShort());
        Assert.Equal("2M", 2500000.LargeToShort());
        Assert.Equal("999", 999.LargeToShort());
    }
}
