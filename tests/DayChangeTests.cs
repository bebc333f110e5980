/*
 * Each test writes a save of a day, a state, a gap in calendar days and a six-day window, starts a
 * fresh game, and reads back what the start left in PlayerData, the prefs file and the manager.
 * The manager's currentDays can run ahead of the saved day: a missed day is shown while the saved
 * day waits to be made up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// CreateTask at start: the first run, and each gap since the last date.
/// </summary>
public class DayChangeTests : GameTest
{
    [Fact]
    public void FirstRunStartsDayOneWithSixDistinctTasksSaved()
    {
        Start();

        // Reads the prefs file rather than PlayerData, so these values prove the start also saved
        // to disk; each line splits at its tab into key and value.
        Dictionary<string, string> saved = File.ReadAllLines(prefsFile).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]);
        Assert.Equal("1", saved["CurrentDays"]);
        Assert.Equal("Running", saved["TaskState"]);
        Assert.Equal("1|2|3|4|5|15", saved["CurrentSixDays"]);
        int[] ids = saved["CurrentSixTaskId"].Split('|').Select(int.Parse).ToArray();
        // A repeated id, or one outside 1 to 20, brings the count below six.
        Assert.Equal(6, ids.Distinct().Count(id => id >= 1 && id <= 20));
        Assert.Equal(ids[0], Manager.CurrentTaskId);
    }

    [Fact]
    public void NextDayAfterCompletedDaySlidesWindowAndKeepsTheMilestonesTask()
    {
        // Day 5 was done one day ago, so the window 1-5 slides to 5-9, day 5 keeps its old id 5,
        // the milestone keeps id 6 and days 6 to 9 get new ids above 6.
        Save(5, DailyTaskState.Complete, 1, 1, 2, 3, 4, 5, 15);
        Start();

        Assert.Equal(6, PlayerData.Instance.GetCurrentDays());
        Assert.Equal(DailyTaskState.Running, PlayerData.Instance.GetTaskState());
        Assert.Equal(new List<int> { 5, 6, 7, 8, 9, 15 }, PlayerData.Instance.GetCurrentSixDays());
        List<int> ids = PlayerData.Instance.GetCurrentSixTaskId();
        Assert.Equal(5, ids[0]);
        Assert.Equal(4, ids.Skip(1).Take(4).Distinct().Count(id => id > 6));
        Assert.Equal(6, ids[5]);
        Assert.Equal(ids[1], Manager.CurrentTaskId);

        // Into the last window of the stage: day 30 keeps its task and today gets a new one.
        Save(28, DailyTaskState.Complete, 1, 24, 25, 26, 27, 28, 30);
        Start();

        Assert.Equal(new List<int> { 25, 26, 27, 28, 29, 30 }, Manager.currentSixDays);
        ids = PlayerData.Instance.GetCurrentSixTaskId();
        // The old ids 2 to 5 of days 25 to 28 move up one place as day 24 drops out.
        Assert.Equal(new[] { 2, 3, 4, 5 }, ids.Take(4));
        Assert.Equal(6, ids[5]);
        Assert.True(Manager.CurrentTaskId > 6);
    }

    [Fact]
    public void NextCalendarDayCountsEvenWithinTwentyFourHours()
    {
        Save(5, DailyTaskState.Complete, 0, 1, 2, 3, 4, 5, 15);
        // One second before today's midnight is less than a day back but falls on yesterday's
        // date, and it overrides the date Save wrote.
        PlayerData.Instance.SetDailyTaskLastDate(DateTime.Today.AddSeconds(-1).ToString());
        Start();

        Assert.Equal(6, PlayerData.Instance.GetCurrentDays());
    }

    [Fact]
    public void NextDayAfterUnfinishedDayIsMissOneUntilMadeUp()
    {
        Save(2, DailyTaskState.Running, 1, 1, 2, 3, 4, 5, 15);
        Start();

        // Yesterday ended still Running, so day 2 counts as missed: the manager shows day 3 while
        // the saved day stays 2.
        Assert.Equal(DailyTaskState.MissOne, PlayerData.Instance.GetTaskState());
        Assert.Equal(3, Manager.currentDays);
        Assert.Equal(2, PlayerData.Instance.GetCurrentDays());
    }

    [Fact]
    public void MoreThanTwoDaysIsMissTwo()
    {
        Save(2, DailyTaskState.Running, 2, 1, 2, 3, 4, 5, 15);
        Start();

        Assert.Equal(DailyTaskState.MissTwo, PlayerData.Instance.GetTaskState());
        Assert.Equal(4, Manager.currentDays);
    }

    [Fact]
    public void ThreeDaysOrMoreResetToDayOne()
    {
        Save(8, DailyTaskState.Complete, 3, 5, 6, 7, 8, 9, 15);
        Start();

        Assert.Equal(1, PlayerData.Instance.GetCurrentDays());
        Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 15 }, PlayerData.Instance.GetCurrentSixDays());
        Assert.Contains("[event] Mission_Break CurrentDay 8", log.ToString());
    }

    [Fact]
    public void DayFifteenDoneMovesToDaySixteenWhichCheckCompletes()
    {
        Save(15, DailyTaskState.Complete, 1, 10, 11, 12, 13, 14, 15);
        Start();

        Assert.Equal(16, PlayerData.Instance.GetCurrentDays());
        Assert.Equal(DailyTaskState.Running, PlayerData.Instance.GetTaskState());
        // Day 16 opens the second stage, whose window ends on its milestone, day 30.
        Assert.Equal(new List<int> { 16, 17, 18, 19, 20, 30 }, Manager.currentSixDays);
        int taskId = Manager.CurrentTaskId;
        // Checking today's own type at its target count is enough to complete the day.
        Manager.Check(TaskPoolData.Instance.GetTaskType(taskId), TaskPoolData.Instance.GetTargetCount(taskId));
        Assert.Equal(DailyTaskState.Complete, PlayerData.Instance.GetTaskState());
    }

    [Fact]
    public void DayThirtyDoneStartsAgainAtDayOne()
    {
        Save(30, DailyTaskState.Complete, 1, 25, 26, 27, 28, 29, 30);
        Start();

        Assert.Equal(1, PlayerData.Instance.GetCurrentDays());
        Assert.Equal(DailyTaskState.Running, PlayerData.Instance.GetTaskState());
    }
}
