/// <summary>
/// 任务类型
/// </summary>
public enum TaskType
{
    /// <summary>
    /// GetTaskType parses the TaskType column by these member names, case-sensitively, so renaming
    /// a member changes which table text is accepted.
    /// </summary>
    Score,
    ClearBrick,
    PlayGame,
    UseHammer,
    UseBomb,
}

/// <summary>
/// Each getter reads one named column of the task pool row for the given id as text; the int
/// getters use int.Parse, which throws on text that isn't a number.
/// </summary>
public class TaskPoolData : IData<TaskPoolData>
{
    #region Construction
    public TaskPoolData()
    {
        InitData("TaskPoolData");
    }
    #endregion

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }

    public TaskType GetTaskType(int id)
    {
        return (TaskType)System.Enum.Parse(typeof(TaskType),GetProperty("TaskType",id));
    }

    public int GetTargetCount(int id)
    {
        string val= GetProperty("TargetCount", id);

        return int.Parse(val);
    }

    public string GetTaskIcon(int id)
    {
        return GetProperty("TaskIcon", id);
    }

    public int GetItemId(int id)
    {
        return int.Parse(GetProperty("ItemId", id));
    }

    public int GetItemCount(int id)
    {
        return int.Parse(GetProperty("ItemCount", id));
    }
}
