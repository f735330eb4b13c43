/*
 * Fills the shared static Memory.forceLevel and Memory.pieuxLevel with small tier tables and
 * checks the sums that Calculate.GetForce and Calculate.GetPieux return for given levels.
 */
using System.Collections.Generic;
using Xunit;

public class CalculateTests
{
    static Jutsu Row(int niveau, float val2) => new Jutsu { niveau = niveau, val2 = val2 };

    [Fact]
    public void ForceAddsTheRateOfEachTierUpToTheLevel()
    {
        Memory.forceLevel = new List<Jutsu> { Row(0, 5), Row(1, 2), Row(10, 3), Row(20, 4) };

        Assert.Equal(5f, Calculate.GetForce(0));
        Assert.Equal(5f + 4 * 2, Calculate.GetForce(5));
        // Level 12 expects 5 from the row at 0, plus 9 steps from 1 to 10 at rate 2, plus 2 steps
        // from 10 to 12 at rate 3, which makes 29.
        Assert.Equal(5f + 9 * 2 + 2 * 3, Calculate.GetForce(12));
    }

    [Fact]
    public void PieuxGrowsEveryFieldByTheSameLevelsWithinATier()
    {
        static Jutsu Pieux(int niveau) => new Jutsu { niveau = niveau, degat = 5, longueur = 3, distance = 2 };
        Memory.pieuxLevel = new List<Jutsu> { Pieux(0), Pieux(10), Pieux(20), Pieux(30) };

        Jutsu j = Calculate.GetPieux(15);
        Assert.Equal(5 * 5, j.degat);
        Assert.Equal(5 * 3f, j.longueur);
        Assert.Equal(5 * 2f, j.distance);
    }
}
