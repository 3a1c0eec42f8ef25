using Xunit;

public class CounterTests
{
    [Fact]
    public void CountsAddUpPerElementAndSortAscending()
    {
        var counter = new Counter<string>();
        counter.AddCount("tank", 3);
        counter.AddCount("drone", 1);
        // Counts add per element, negatives too: tank is 3 - 1 = 2.
        counter.AddCount("tank", -1);

        Assert.Equal(2, counter.GetCount("tank"));
        Assert.Equal(0, counter.GetCount("ship"));
        counter.SortByCount();
        Assert.Equal(new[] { "drone", "tank" }, counter.GetTypes());
    }
}
