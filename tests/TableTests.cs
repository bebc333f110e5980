/*
 * Reads the shipped tables through their singletons' getters, and checks that a bad number cell
 * ends in a FormatException.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// The shipped tables through their getters.
/// </summary>
public class TableTests
{
    /// <summary>
    /// DailyTaskData's getters over a table whose award cell is not a number.
    /// </summary>
    private class MalformedDailyTaskData : DailyTaskData
    {
        public MalformedDailyTaskData()
        {
            // Loads the table by the name under which MalformedCellThrows writes its file, instead
            // of a shipped one.
            InitData("MalformedDailyTaskData");
        }
    }

    [Fact]
    public void TablesReadThroughTheirGetters()
    {
        Assert.Equal(new[] { 1, 2 }, DailyTaskData.Instance.GetAwardType(15));
        Assert.Equal(DailyTaskData.Instance.GetAwardType(7).Length, DailyTaskData.Instance.GetAwardCount(7).Length);
        Assert.Equal(TaskType.Score, TaskPoolData.Instance.GetTaskType(1));
        // The stored text keeps a literal backslash-n and the X that the panel later fills with
        // the target.
        Assert.Equal("单局得分\\n达到X分", TaskPoolData.Instance.GetDesc(1));
        Assert.Equal(1000, TaskPoolData.Instance.GetTargetCount(1));
        Assert.Equal(PropType.Key, PropTypeData.Instance.GetPropType(2));
        Assert.Equal("prop_key", PropTypeData.Instance.GetPropIconName(2));
    }

    [Fact]
    public void MalformedCellThrows()
    {
        // A header and one row, tab-separated; the award count cell 10|x has x where a number
        // belongs.
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "MalformedDailyTaskData.txt"), "Id\tTaskId\tAwardType\tAwardCount\n1\t1\t1|2\t10|x\n");

        Assert.Throws<FormatException>(() => new MalformedDailyTaskData().GetAwardCount(1));
    }
}
