using System.Collections.Generic;
using IdeaRS.OpenModel.Connection;
using VeltaLio.GHGoo;
using Xunit;

public class GooTests
{
    // The results job hands check results on through Duplicate, which must copy every value
    // (a data contract round trip) and share nothing with the source.
    [Fact]
    public void DuplicatedCheckResultKeepsValuesAndIsIndependent()
    {
        var result = new ConnectionCheckRes
        {
            Name = "CON1",
            CheckResBolt = new List<CheckResBolt> { new CheckResBolt { Name = "B1", UnityCheck = 0.8, CheckStatus = true, LoadCaseId = 2 } }
        };

        var copy = (GH_ConnectionCheckRes)new GH_ConnectionCheckRes(result).Duplicate();
        result.CheckResBolt[0].UnityCheck = 1.5;

        Assert.Equal("CON1", copy.Name);
        Assert.Equal(0.8, copy.CheckResBolts[0].UnityCheck);
        Assert.Equal(2, copy.CheckResBolts[0].LoadCaseId);
    }
}
