using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 任务需求是从1号开始计算 不是游戏玩了才开始的用户
/// </summary>
public partial class DailyTaskManager : SingletonMonoBehaviour<DailyTaskManager>
{
    /// <summary>
    /// 初始化每日任务
    /// </summary>
    public void Init()
    {
        // The begin time is reset to now every time Init runs.
        PlayerData.Instance.SetTaskStartTime(DateTime.Now);
        currentDays = PlayerData.Instance.GetCurrentDays();
        EventData.OnEventDataUpdate += UpdateTask;
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    public void UpdateTask()
    {
        // A completed task pays out automatically once the clock passes midnight of the day it was
        // finished.
        if (currentTaskState == DailyTaskState.Complete)
        {
            DateTime taskFinishTime = PlayerData.Instance.GetTaskFinishTime();
            // The finish time is cut down to its date and moved one day on, so only a moment after
            // the midnight that ends that day counts as a new day.
            if (DateTime.Now > new DateTime(taskFinishTime.Year, taskFinishTime.Month, taskFinishTime.Day).AddDays(1))
            {
                GetFinishRewardOnClick();
            }
        }
    }

    /// <summary>
    /// 完成任务
    /// </summary>
    public void FinishTask()
    {
        Debug.Log("任务已完成");
        currentTaskState = DailyTaskState.Complete;
        PlayerData.Instance.SetTaskFinishTime(DateTime.Now);
        PlayerData.Instance.SetTaskState(DailyTaskState.Complete);
        //通知界面任务完成
        if (TaskStateChangeEvent != null)
        {
            TaskStateChangeEvent(DailyTaskState.Complete);
        }
    }
    /// <summary>
    /// 领取任务完成奖励 
    /// </summary>
    public void GetFinishRewardOnClick()
    {
        int propId = TaskPoolData.Instance.GetItemId(CurrentTaskId);
        int count = TaskPoolData.Instance.GetItemCount(CurrentTaskId);
        List<RewardData> rewardList = new List<RewardData>()
        { new RewardData(propId,count,RewardAnimationType.OfflineRevenue)};
        UIManager.Instance.ShowPanel(PanelType.GiftPanel, null, () => { GiftPanel.Instance.ShowReward(rewardList); });

        //领取完成任务后 通知服务器 更新任务状态
        int day = PlayerData.Instance.GetCurrentDays();
        // Day 30 is the ceiling. On day 30 the reward is still given, but currentDays is not
        // advanced.
        if (day < signTotalDays)
        {
            currentDays++;

            PlayerData.Instance.SetCurrentDays(currentDays);
            // The six-day window is rebuilt whenever currentDays changes, so the panel's tile loop
            // uses the new range.
            SetCurrentSixDays();
        }
        currentTaskState = DailyTaskState.Running;
        PlayerData.Instance.SetTaskState(DailyTaskState.Running);
        if (TaskStateChangeEvent != null)
        {
            TaskStateChangeEvent(DailyTaskState.Running);
        }

        //领取完活动任务 之后 界面右边任务不显示
        UpdateTask();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Mission_Received, new string[] { "CurrentDay", PlayerData.Instance.GetCurrentDays().ToString() });
    }
    /// <summary>
    /// 任务miss
    /// </summary>
    public void TaskMiss()
    {
        // If the start time is later than two days ago, only one day was missed; otherwise two.
        DateTime missDate = DateTime.Now.AddDays(-2);
        if (missDate < PlayerData.Instance.GetTaskStartTime())
        {
            currentTaskState = DailyTaskState.MissOne;
            PlayerData.Instance.SetTaskState(DailyTaskState.MissOne);
        }
        else
        {
            currentTaskState = DailyTaskState.MissTwo;
            PlayerData.Instance.SetTaskState(DailyTaskState.MissTwo);
        }
        Debug.Log("miss");
        if (TaskStateChangeEvent != null)
        {
            TaskStateChangeEvent(currentTaskState);
        }
    }
    /// <summary>
    /// 没有miss 正常开启
    /// </summary>
    public void TaskStart()
    {
        currentTaskState = DailyTaskState.Running;
        PlayerData.Instance.SetTaskState(DailyTaskState.Running);
        if (TaskStateChangeEvent != null)
        {
            TaskStateChangeEvent(DailyTaskState.Running);
        }
    }
    /// <summary>
    /// 获取当前任务id
    /// </summary>
    /// <returns></returns>
    public int GetTaskId(int day)
    {
        return DailyTaskData.Instance.GetTaskId(day);
    }
    /// <summary>
    /// 设置当前6天图标
    /// </summary>
    public void SetCurrentSixDays()
    {
        // A window whose five days would reach day 15 or 30 ends on that day, as in UpdateNextDay.
        int lastDay = currentDays <= 15 ? 15 : signTotalDays;
        if (currentDays + 4 >= lastDay)
        {
            UpdateDays(lastDay, false);
        }
        else
        {
            UpdateDays(currentDays);
        }
    }
}
