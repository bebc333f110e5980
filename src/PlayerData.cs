/*
 * Keeps the player's progress in PlayerPrefs under fixed string keys, with one getter and setter
 * per value. Dates are stored as DateTime strings, enum states by their names, counts as ints, and
 * lists as numbers joined with '|' that GetIntList reads back. Getters supply defaults when a key
 * is absent, and setters change only the prefs in memory until SaveData is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家数据 Every value is kept in PlayerPrefs; SaveData writes them out.
/// </summary>
public class PlayerData
{
    /// <summary>
    /// Created once when the class is first used; Host reaches it through this field.
    /// </summary>
    public static readonly PlayerData Instance = new PlayerData();

    /// <summary>
    /// 每日任务上次日期
    /// </summary>
    public string GetDailyTaskLastDate()
    {
        // PlayerPrefs returns an empty string when no date has been stored.
        return PlayerPrefs.GetString("DailyTaskLastDate");
    }

    public void SetDailyTaskLastDate(string date)
    {
        PlayerPrefs.SetString("DailyTaskLastDate", date);
    }

    /// <summary>
    /// 任务完成时间 The day is completed at the last date, so both are one value.
    /// </summary>
    public DateTime GetTaskFinishTime()
    {
        // Call only after a date has been stored, because DateTime.Parse throws on the empty
        // string; the text is read with the current culture, the same one SetTaskFinishTime writes
        // it with.
        return DateTime.Parse(GetDailyTaskLastDate());
    }

    public void SetTaskFinishTime(DateTime time)
    {
        // Writes the same key as SetDailyTaskLastDate, so setting either one replaces the other.
        SetDailyTaskLastDate(time.ToString());
    }

    /// <summary>
    /// 任务开始时间
    /// </summary>
    public DateTime GetTaskStartTime()
    {
        return DateTime.Parse(PlayerPrefs.GetString("TaskStartTime"));
    }

    public void SetTaskStartTime(DateTime time)
    {
        PlayerPrefs.SetString("TaskStartTime", time.ToString());
    }

    /// <summary>
    /// 当前天数
    /// </summary>
    public int GetCurrentDays()
    {
        // Reads 0 until a day has been set.
        return PlayerPrefs.GetInt("CurrentDays");
    }

    public void SetCurrentDays(int days)
    {
        PlayerPrefs.SetInt("CurrentDays", days);
    }

    /// <summary>
    /// 当前6天图标
    /// </summary>
    public List<int> GetCurrentSixDays()
    {
        return GetIntList("CurrentSixDays");
    }

    public void SetCurrentSixDays(List<int> days)
    {
        // A list of 3, 5 and 8 is stored as 3|5|8.
        PlayerPrefs.SetString("CurrentSixDays", string.Join("|", days));
    }

    /// <summary>
    /// 当前6天任务id, null before the first draw
    /// </summary>
    public List<int> GetCurrentSixTaskId()
    {
        return GetIntList("CurrentSixTaskId");
    }

    public void SetCurrentSixTaskId(List<int> taskIds)
    {
        PlayerPrefs.SetString("CurrentSixTaskId", string.Join("|", taskIds));
    }

    /// <summary>
    /// 任务状态
    /// </summary>
    public DailyTaskState GetTaskState()
    {
        // An absent key reads as Running; a stored value must be a DailyTaskState name, or
        // Enum.Parse throws.
        return (DailyTaskState)Enum.Parse(typeof(DailyTaskState), PlayerPrefs.GetString("TaskState", DailyTaskState.Running.ToString()));
    }

    public void SetTaskState(string state)
    {
        PlayerPrefs.SetString("TaskState", state);
    }

    public void SetTaskState(DailyTaskState state)
    {
        SetTaskState(state.ToString());
    }

    /// <summary>
    /// 当前任务完成数量
    /// </summary>
    public int GetCurrentTaskCompleteCount()
    {
        return PlayerPrefs.GetInt("CurrentTaskCompleteCount");
    }

    public void SetCurrentTaskCompleteCount(int count)
    {
        PlayerPrefs.SetInt("CurrentTaskCompleteCount", count);
    }

    public void ClearCurrentTaskCompleteCount()
    {
        SetCurrentTaskCompleteCount(0);
    }

    /// <summary>
    /// 超级大奖领取状态
    /// </summary>
    public SupperRewardState GetRewardJewelTreasureState()
    {
        return (SupperRewardState)Enum.Parse(typeof(SupperRewardState), PlayerPrefs.GetString("RewardJewelTreasureState", SupperRewardState.CanNotGet.ToString()));
    }

    public void SetRewardJewelTreasureState(SupperRewardState state)
    {
        PlayerPrefs.SetString("RewardJewelTreasureState", state.ToString());
    }

    /// <summary>
    /// 道具数量
    /// </summary>
    public int GetPropNum(PropType type)
    {
        // One key per prop type, such as PropNumKey for Key; an absent key counts as 0.
        return PlayerPrefs.GetInt("PropNum" + type);
    }

    public void AddPropNum(PropType type, int num)
    {
        // Reads, adds and writes back: with 3 keys stored, AddPropNum(Key, 5) leaves 8.
        PlayerPrefs.SetInt("PropNum" + type, GetPropNum(type) + num);
    }

    /// <summary>
    /// 分数倍数
    /// </summary>
    public int GetScoreMultiple()
    {
        // Defaults to 1 when nothing is stored, so the multiple leaves a score unchanged.
        return PlayerPrefs.GetInt("ScoreMultiple", 1);
    }

    public void SaveData()
    {
        PlayerPrefs.Save();
    }

    private List<int> GetIntList(string key)
    {
        string val = PlayerPrefs.GetString(key);
        // An absent or empty key gives null rather than an empty list, so callers must test for
        // null.
        if (string.IsNullOrEmpty(val))
        {
            return null;
        }
        // Splits at '|' and converts each part to int; a part that is not a number throws.
        return new List<int>(ConvertTool.StringToAnyTypeArray<int>(val, '|'));
    }
}
