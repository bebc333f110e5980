using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty save and builds the scene as the example does; what the game
/// prints is kept in log.
/// </summary>
public abstract class GameTest
{
    protected static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "dailytask-tests-prefs.txt");
    private static Host lastHost;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
    }

    /// <summary>
    /// Starts the game anew: the last scene's objects stop and its manager no longer hears event
    /// data.
    /// </summary>
    protected Host Start()
    {
        if (lastHost != null)
        {
            lastHost.root.SetActive(false);
        }
        typeof(EventData).GetField("OnEventDataUpdate", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        lastHost = new Host();
        return lastHost;
    }

    /// <summary>
    /// A save on that day and state, last played daysAgo calendar days back, with the window given
    /// and task ids 1-6.
    /// </summary>
    protected static void Save(int day, DailyTaskState state, int daysAgo, params int[] window)
    {
        PlayerData.Instance.SetCurrentDays(day);
        PlayerData.Instance.SetTaskState(state);
        PlayerData.Instance.SetDailyTaskLastDate(DateTime.Now.AddDays(-daysAgo).ToString());
        PlayerData.Instance.SetCurrentSixDays(window.ToList());
        PlayerData.Instance.SetCurrentSixTaskId(new List<int> { 1, 2, 3, 4, 5, 6 });
    }

    protected static DailyTaskManager Manager
    {
        get { return DailyTaskManager.Instance; }
    }

    protected static DailyTaskPanel Panel
    {
        get { return DailyTaskPanel.Instance; }
    }
}
