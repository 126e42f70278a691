using System;
using Host;
using Xunit;

public class HostTests
{
    // Job 0: the start loads the plug-in, runs its priority load and makes every component.
    [Fact]
    public void ListNamesThePluginAndEveryComponent()
    {
        string text = DefinitionRunner.List(AppDomain.CurrentDomain.BaseDirectory);

        Assert.StartsWith("PrideZa 26.0.2", text);
        Assert.Matches(@"Create Load Group \(IOM\) \| LoadGroup \| [^/]+/  Open Model Create \| tertiary \| 7e19f9de-7e0b-42c8-8c7f-5c1e3c757ec0", text);
        Assert.Equal(101, text.Trim().Split('\n').Length);
        Assert.DoesNotContain("Failed to create", text);
    }

    // A definition is solved in wire order and every output value is printed; text names a value of an
    // enum-valued integer input.
    [Fact]
    public void DefinitionSolvesWiredComponents()
    {
        string text = DefinitionRunner.Run(
            "g = Create Load Group (IOM)\n" +
            "g.Name = \"LG1\"\n" +
            "g.Relation = \"Or\"   # named value\n" +
            "c = Create Load Case (IOM)\n" +
            "c.Name = \"LC1\"\n" +
            "c.Load Group <- g.Load Group\n",
            AppDomain.CurrentDomain.BaseDirectory);

        Assert.Contains("Load Group {0}[0]:", text);
        Assert.Contains("Load Case {0}[0]:", text);
        Assert.Contains("LC1", text);
        Assert.DoesNotContain("Error", text);
    }
}
