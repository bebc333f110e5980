/*
 * Reads one daily-task row by id and parses its text: TaskId as an int, and AwardType and
 * AwardCount each split on '|' into an int array, e.g. "1|2" gives {1, 2}.
 */
using UnityEngine;

public class DailyTaskData : IData<DailyTaskData>
{
    #region Construction
    public DailyTaskData()
    {
        InitData("DailyTaskData");
    }
    #endregion

    public int GetTaskId(int id)
    {
        string val = GetProperty("TaskId", id);

        return int.Parse(val);
    }

    public int[] GetAwardType(int id)
    {
        string val = GetProperty("AwardType", id);

        return ConvertTool.StringToAnyTypeArray<int>(val, '|');
    }

    public int[] GetAwardCount(int id)
    {
        string val = GetProperty("AwardCount", id);

        return ConvertTool.StringToAnyTypeArray<int>(val, '|');
    }
}
