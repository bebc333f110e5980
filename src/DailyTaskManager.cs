/*
 * Runs a 30-day daily task streak split into halves ending at day 15 and day 30. CreateTask
 * compares today's date with the last stored date to reset, advance one or two days, or reload the
 * same day. It then looks up the day's task id in a six-slot window of days and ids, caches its
 * type and target, saves, and starts a countdown to midnight that calls CreateTask again. Check
 * turns reported progress into completion. A missed day leaves a MissOne or MissTwo make-up that
 * SuccessMiss commits or GiveUpMiss abandons with a reset; streak state persists through
 * PlayerData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class DailyTaskManager : SingletonMonoBehaviour<DailyTaskManager>
{

    /// <summary>
    /// Slots 0 to 4 are consecutive days and slot 5 is the half's milestone day, 15 or 30;
    /// currentTaskIds holds the task id for each slot at the same index.
    /// </summary>
    public List<int> currentSixDays = new List<int>();

    public DailyTaskState currentTaskState = DailyTaskState.Running;

    public delegate void TaskStateChangeHandler(DailyTaskState state);

    public event TaskStateChangeHandler TaskStateChangeEvent;
    public int CurrentTaskId
    {
        get
        {
            return currentTaskId;
        }
    }

    public delegate void CountDownHandler(int hour,int minute,int second);

    public event CountDownHandler CountDownEvent;


    private const int signTotalDays = 30;
    /// <summary>
    /// Pool task ids run from 1 to this count, and RandomGenerationTask draws from that range.
    /// </summary>
    private const int taskIdCount = 20;
    /// <summary>
    /// Streak day from 1 to 30; after a missed day it can be one or two ahead of the day stored in
    /// PlayerData until SuccessMiss stores it.
    /// </summary>
    public int currentDays;
    private TaskType currentTaskType;
    private int currentTaskTargetAmount;
    private int currentTaskId;
    private string lastDate;

    private List<int> currentTaskIds = new List<int>();

    private IEnumerator CountDownToNextDay()
    {
        // Seconds until local midnight, e.g. at 23:59:30 it is 86400 - 82800 - 3540 - 30 = 30.
        float leftTotalTime = 24 * 60 * 60 - DateTime.Now.Hour * 3600 - DateTime.Now.Minute * 60 - DateTime.Now.Second;
        while (leftTotalTime > 0)
        {
            // Counts down by frame time and reports the remainder each frame, split as in 3725 s
            // giving 1 h, 2 min, 5 s.
            leftTotalTime -= Time.deltaTime;

            int intTotalTime = (int)leftTotalTime;
            int hourTime = intTotalTime / 3600;
            int minuteTime = (intTotalTime % 3600) / 60;
            int secondTime = (intTotalTime % 3600) % 60;
            if (CountDownEvent!=null)
            {
                CountDownEvent(hourTime,minuteTime,secondTime);
            }
            yield return null;
        }

        Debug.Log("刷新每日任务");
        // At midnight the day selection runs again and starts a fresh countdown, so this coroutine
        // ends after one pass.
        CreateTask();
        yield return null;
    }

    /// <summary>
    /// Chooses how to advance from the calendar days since the stored last date: none, 1 day, 2
    /// days, or 3 or more which resets.
    /// </summary>
    public void CreateTask()
    {
        lastDate = PlayerData.Instance.GetDailyTaskLastDate();
        // No stored date means nothing has been saved yet, so the streak starts at day 1.
        if (string.IsNullOrEmpty(lastDate))
        {
            Debug.Log("第一次安装进入游戏");

            ResetToFirstDay();

        }
        else if((DateTime.Now.Date-DateTime.Parse(lastDate).Date).TotalDays>=3)
        {
            Debug.Log("重置到第一天");
            // Reads the stored day before ResetToFirstDay writes 1, so the reported value is the
            // day at which the streak broke.
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Mission_Break,new string[] { "CurrentDay" , PlayerData.Instance.GetCurrentDays().ToString() });
            ResetToFirstDay();
        }
        else if ((DateTime.Now.Date - DateTime.Parse(lastDate).Date).TotalDays >= 2)
        {
                UpdateNextTwoDay();
        }
        else if ((DateTime.Now.Date - DateTime.Parse(lastDate).Date).TotalDays >= 1)
        {
            // Only dates are compared, so a last date at 23:59 followed by a check at 00:01
            // already counts as one day.
            UpdateNextDay();
        }
        else
        {
            // Same calendar day: the stored day, window and state are reloaded without advancing.
            currentDays = PlayerData.Instance.GetCurrentDays();
            currentSixDays = PlayerData.Instance.GetCurrentSixDays();
            currentTaskState = PlayerData.Instance.GetTaskState();

        }

        // Read after the branches, since each branch stores the id list it settled on.
        currentTaskIds = PlayerData.Instance.GetCurrentSixTaskId();

        // The slot is the day's offset from the window's first day, e.g. window 6..10 plus 15 and
        // day 8 gives slot 2, while day 15 in window 10..15 gives slot 5.
        currentTaskId = currentTaskIds[currentDays - currentSixDays[0]];

        currentTaskType = TaskPoolData.Instance.GetTaskType(currentTaskId);

        currentTaskTargetAmount = TaskPoolData.Instance.GetTargetCount(currentTaskId);

        PlayerData.Instance.SaveData();

        // Started by name so that GiveUpMiss can stop it with StopCoroutine using the same name.
        StartCoroutine("CountDownToNextDay");
    }

    /// <summary>
    /// Restarts the streak at day 1 in Running state with six fresh task ids, stores day, state and
    /// today's date, and notifies listeners.
    /// </summary>
    public void ResetToFirstDay()
    {
        currentDays = 1;
        currentTaskState = DailyTaskState.Running;

        PlayerData.Instance.SetTaskState(DailyTaskState.Running.ToString());
        // Today is stored as the last date though day 1 is not done yet, so tomorrow counts as a
        // one-day gap.
        PlayerData.Instance.SetDailyTaskLastDate(DateTime.Now.ToString());
        PlayerData.Instance.SetCurrentDays(currentDays);

        // Drawn before the new list is stored, so the six ids of the old window are left out of
        // the draw.
        currentTaskIds = RandomGenerationTask(6);

        PlayerData.Instance.SetCurrentSixTaskId(currentTaskIds);

        PlayerData.Instance.ClearCurrentTaskCompleteCount();

        if (TaskStateChangeEvent!=null)
        {
            TaskStateChangeEvent(currentTaskState);
        }

        UpdateDays(currentDays);
    }

    /// <summary>
    /// Rebuilds and stores the window. With isStartDay it lists startDay to startDay+4, then adds
    /// 15 while startDay is at most 15 and 30 after that, e.g. 16 gives 16..20 and 30; otherwise it
    /// lists the six days ending at startDay, e.g. 15 gives 10..15.
    /// </summary>
    private void UpdateDays(int startDay,bool isStartDay=true)
    {
        currentSixDays.Clear();
        if (isStartDay)
        {
            for (int i = startDay; i < startDay + 5; i++)
            {
                currentSixDays.Add(i);
            }
            if (startDay<=15)
            {
                currentSixDays.Add(15);
            }
            else
            {
                currentSixDays.Add(signTotalDays);
            }
        }
        else
        {
            for (int i = startDay-5; i <= startDay; i++)
            {
                currentSixDays.Add(i);
            }
        }

        PlayerData.Instance.SetCurrentSixDays(currentSixDays);
    }

    /// <summary>
    /// Advances one calendar day from stored data. It shifts the window and draws new ids only once
    /// the new day passes slot 4. It then sets Running if the old day was Complete, or MissOne if
    /// it was Running or MissOne.
    /// </summary>
    private void UpdateNextDay()
    {
        int oldDayCount = PlayerData.Instance.GetCurrentDays();
        DailyTaskState oldTaskState = PlayerData.Instance.GetTaskState();

        // Moving past day 30 restarts the streak.
        if (oldDayCount >= signTotalDays)
        {
            ResetToFirstDay();
            return;
        }
        // Progress counted toward the old task is dropped for the new day.
        PlayerData.Instance.ClearCurrentTaskCompleteCount();

        currentDays = oldDayCount + 1;

        currentSixDays = PlayerData.Instance.GetCurrentSixDays();
        currentTaskIds = PlayerData.Instance.GetCurrentSixTaskId();

        // Slot Count-2 is the last consecutive day of the window, so nothing shifts until the day
        // walks past it.
        if (currentDays >currentSixDays[currentSixDays.Count-2])
        {
            // True from day 27 on, where the window becomes 25..30.
            if (currentDays-1+4 >= signTotalDays)
            {
                UpdateDays(signTotalDays, false);

                // Draws one id per day left before 30 and shifts the kept ids left so the new ones
                // fill the days up to 29; e.g. day 27 draws 3, keeping ids 3 and 4 as slots 0 and 1,
                // and the milestone's id stays in slot 5.
                List<int> newTaskIds= RandomGenerationTask(signTotalDays-currentDays);

                for(int i = 0; i < 5; i++)
                {
                    if(i+newTaskIds.Count < 5)
                    {
                        currentTaskIds[i] = currentTaskIds[i + newTaskIds.Count];
                    }
                    else
                    {
                        currentTaskIds[i] = newTaskIds[i+newTaskIds.Count-5];
                    }
                }

                PlayerData.Instance.SetCurrentSixTaskId(currentTaskIds);
            }

            else if ((currentDays-1 <=15) && (currentDays+3 > 15))
            {
                // Covers days 13 to 16. Reaching day 16 from day 15 or below needs the old day
                // completed, or the streak resets.
                if ((oldDayCount <= 15)&&currentDays>15)
                {
                    if(oldTaskState!= DailyTaskState.Complete)
                    {
                        ResetToFirstDay();
                        return;
                    }
                    else
                    {
                        // The second half starts a new window 16..20 plus 30 with six new ids.
                        UpdateDays(currentDays);
                        currentTaskIds = RandomGenerationTask(6);
                        PlayerData.Instance.SetCurrentSixTaskId(currentTaskIds);
                    }
                }
                else
                {
                    // Days 13 to 15 use window 10..15 and draw 15 - currentDays ids, shifted in as
                    // near day 30. For example, day 13 moves old slots 2 to 4 into slots 0 to 2
                    // and fills slots 3 and 4.
                    UpdateDays(15, false);

                    List<int> newTaskIds = RandomGenerationTask(15 - currentDays);

                    for (int i = 0; i < 5; i++)
                    {
                        if (i + newTaskIds.Count < 5)
                        {
                            currentTaskIds[i] = currentTaskIds[i + newTaskIds.Count];
                        }
                        else
                        {
                            currentTaskIds[i] = newTaskIds[i + newTaskIds.Count - 5];
                        }
                    }

                    PlayerData.Instance.SetCurrentSixTaskId(currentTaskIds);
                }
            }
            else
            {
                // E.g. day 7 after window 2..6 gives window 6..10 plus the milestone.
                UpdateDays(currentDays-1);

                // Yesterday's id moves to slot 0 and the four days after it get new ids; the
                // milestone's id stays in slot 5.
                List<int> newTaskIds = RandomGenerationTask(4);
                currentTaskIds[0] = currentTaskIds[4];
                for (int i = 0; i < newTaskIds.Count; i++)
                {
                    currentTaskIds[5 - newTaskIds.Count + i] = newTaskIds[i];
                }
                PlayerData.Instance.SetCurrentSixTaskId(currentTaskIds);
            }
        }

        switch(oldTaskState)
        {
            // An unfinished old day leaves a make-up pending: the stored day and date stay as they
            // were, and Check ignores progress until SuccessMiss or GiveUpMiss.
            case DailyTaskState.Running:
            case DailyTaskState.MissOne:
                Debug.Log("补签1天");
                currentTaskState = DailyTaskState.MissOne;
                break;
            // The old day was done, so the new day is stored together with today's date.
            case DailyTaskState.Complete:
                Debug.Log("签到下1天");
                currentTaskState = DailyTaskState.Running;

                PlayerData.Instance.SetCurrentDays (currentDays);
                PlayerData.Instance.SetDailyTaskLastDate(DateTime.Now.ToString());
                break;
        }
        PlayerData.Instance.SetTaskState(currentTaskState.ToString());

        PlayerData.Instance.SaveData();
    }

    /// <summary>
    /// Same as UpdateNextDay for a gap of two calendar days, moving two days and allowing up to two
    /// make-ups.
    /// </summary>
    private void UpdateNextTwoDay()
    {
        int oldDayCount = PlayerData.Instance.GetCurrentDays();
        DailyTaskState oldTaskState = PlayerData.Instance.GetTaskState();

        currentDays = oldDayCount+2;
        // E.g. stored day 29 gives 31 and resets, and a stored 30 resets in every case.
        if ((oldDayCount >= signTotalDays && oldTaskState!= DailyTaskState.Complete)||currentDays>signTotalDays)
        {
            ResetToFirstDay();
            return;
        }
        PlayerData.Instance.ClearCurrentTaskCompleteCount();

        currentSixDays = PlayerData.Instance.GetCurrentSixDays();
        currentTaskIds = PlayerData.Instance.GetCurrentSixTaskId();

        if (currentDays > currentSixDays[currentSixDays.Count - 2])
        {
            // True from day 28 on.
            if ((currentDays - 2+ 4) >= signTotalDays)
            {
                UpdateDays(signTotalDays, false);

                List<int> newTaskIds = RandomGenerationTask(signTotalDays - currentDays);

                for (int i = 0; i < 5; i++)
                {
                    if (i + newTaskIds.Count < 5)
                    {
                        currentTaskIds[i] = currentTaskIds[i + newTaskIds.Count];
                    }
                    else
                    {
                        currentTaskIds[i] = newTaskIds[i + newTaskIds.Count - 5];
                    }
                }

                PlayerData.Instance.SetCurrentSixTaskId(currentTaskIds);
            }

            else if (((currentDays-2) <=15) && ((currentDays+ 2) > 15))
            {
                // Covers days 14 to 17. Crossing from 15 or below into 16 or 17 needs the old day
                // Complete, and the new window then starts at the current day, e.g. 17..21 plus
                // 30.
                if ((oldDayCount <= 15) && currentDays > 15)
                {
                    if (oldTaskState != DailyTaskState.Complete)
                    {
                        ResetToFirstDay();
                        return;
                    }
                    else
                    {
                        UpdateDays(currentDays);
                        currentTaskIds = RandomGenerationTask(6);
                        PlayerData.Instance.SetCurrentSixTaskId(currentTaskIds);
                    }
                }
                else
                {
                    // Days 14 and 15, reached from 12 or 13, use window 10..15 and draw 1 or 0 new
                    // ids.
                    UpdateDays(15, false);

                    List<int> newTaskIds = RandomGenerationTask(15 - currentDays);

                    for (int i = 0; i < 5; i++)
                    {
                        if (i + newTaskIds.Count < 5)
                        {
                            currentTaskIds[i] = currentTaskIds[i + newTaskIds.Count];
                        }
                        else
                        {
                            currentTaskIds[i] = newTaskIds[i + newTaskIds.Count - 5];
                        }
                    }

                    PlayerData.Instance.SetCurrentSixTaskId(currentTaskIds);
                }
            }
            else
            {
                // The window starts two days back; only slots 2 to 4 get new ids, and slots 0, 1
                // and 5 keep their stored ids.
                UpdateDays(currentDays - 2);

                List<int> newTaskIds = RandomGenerationTask(3);
                for (int i = 0; i < newTaskIds.Count; i++)
                {
                    currentTaskIds[5 - newTaskIds.Count + i] = newTaskIds[i];
                }
                PlayerData.Instance.SetCurrentSixTaskId(currentTaskIds);
            }
        }

        // Two make-up days if the old day was unfinished, one if it was done; the stored day and
        // date are left for SuccessMiss to update.
        switch (oldTaskState)
        {
            case DailyTaskState.Running:
            case DailyTaskState.MissOne:
            case DailyTaskState.MissTwo:
                Debug.Log("补签2天");
                currentTaskState = DailyTaskState.MissTwo;
                break;
            case DailyTaskState.Complete:
                Debug.Log("补签1天");
                currentTaskState = DailyTaskState.MissOne;
                break;
        }

        PlayerData.Instance.SetTaskState(currentTaskState.ToString());

        PlayerData.Instance.SaveData();
    }

    /// <summary>
    /// Stores the advanced currentDays held since the day advanced, returns to Running and stamps
    /// today's date, so the next gap counts from now.
    /// </summary>
    public void SuccessMiss()
    {
        PlayerData.Instance.SetCurrentDays(currentDays);
        currentTaskState = DailyTaskState.Running;
        PlayerData.Instance.SetTaskState(DailyTaskState.Running.ToString());
        PlayerData.Instance.SetDailyTaskLastDate(DateTime.Now.ToString());

        if (TaskStateChangeEvent != null)
        {
            TaskStateChangeEvent(currentTaskState);
        }

        PlayerData.Instance.SaveData();
    }

    /// <summary>
    /// Abandons the pending make-up: restarts at day 1 and repeats the lookup CreateTask does,
    /// which here always lands on slot 0 since the window starts at day 1.
    /// </summary>
    public void GiveUpMiss()
    {
        UIManager.Instance.HidePanel(PanelType.DailyTaskPanel);
        ResetToFirstDay();

        currentTaskId = currentTaskIds[currentDays - currentSixDays[0]];

        currentTaskType = TaskPoolData.Instance.GetTaskType(currentTaskId);

        currentTaskTargetAmount = TaskPoolData.Instance.GetTargetCount(currentTaskId);

        PlayerData.Instance.SaveData();

        // Stopping first leaves a single countdown running.
        StopCoroutine("CountDownToNextDay");
        StartCoroutine("CountDownToNextDay");
    }

    public void Check(TaskType type, int amount)
    {
        // Progress is ignored while a make-up is pending.
        if(currentTaskState== DailyTaskState.MissOne|| currentTaskState == DailyTaskState.MissTwo)
        {
            return;
        }
        if (type == currentTaskType)
        {
            // The stored count is replaced rather than added to, so amount is taken as the total
            // so far.
            PlayerData.Instance.SetCurrentTaskCompleteCount(amount);
        }
        // The stored Complete state lets completion fire once per day, e.g. with target 3, amounts
        // 2, 3, 4 complete only on 3.
        if (type ==currentTaskType&& amount>=currentTaskTargetAmount && PlayerData.Instance.GetTaskState()!= DailyTaskState.Complete)
        {
            if (TaskStateChangeEvent != null)
            {
                TaskStateChangeEvent(DailyTaskState.Complete);
            }
            PlayerData.Instance.SetTaskState(DailyTaskState.Complete.ToString());
            PlayerData.Instance.SetDailyTaskLastDate(DateTime.Now.ToString());
            PlayerData.Instance.SetCurrentDays(currentDays);
            DailyTaskPanel.Instance.TaskStateChange(PlayerData.Instance.GetTaskState());
            PlayerData.Instance.SaveData();
            AudioManager.Instance.PlaySound(SoundName.NewRecord);
            IconItemShowManager.Instance.ShowTaskCompleteTip(null);
            Debug.Log(type + " finish");
            Debug.Log("第"+ currentDays + "天");
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Mission_Complete,new string[] { "CurrentDay",PlayerData.Instance.GetCurrentDays().ToString() });
        }
    }

    /// <summary>
    /// Gives each pool id 1 to 20 weight 1/(20 - n) and removes the n ids now stored, so with six
    /// stored the 14 left each weigh 1/14 and sum to 1. ProbabilityTool then picks num ids from
    /// those weights.
    /// </summary>
    private List<int> RandomGenerationTask(int num)
    {
        List<int> oldCurrentTaskIds = PlayerData.Instance.GetCurrentSixTaskId();

        Dictionary<int,float> taskIdsWeightDic= new Dictionary<int, float>();
        int n;
        // No stored list leaves all 20 ids at 1/20.
        if (oldCurrentTaskIds== null)
        {
            n = 0;
        }
        else
        {
            n = oldCurrentTaskIds.Count;
        }
        float w = 1 / (float)(taskIdCount - n);
        for(int i = 1; i <=taskIdCount; i++)
        {
            taskIdsWeightDic.Add(i, w);
            for (int j=0;j< n; j++)
            {
                if(oldCurrentTaskIds[j]== i)
                {
                    taskIdsWeightDic.Remove(i);
                }
            }
        }
        return ProbabilityTool.Instance.GetRandArray(taskIdsWeightDic,num);
    }
}
