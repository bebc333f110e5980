/*
 * Draws the daily login task panel and the enums it works with: a state per day tile, the overall
 * task state and the claim state of the milestone chest. TaskStateChange fills in the current
 * task's icon and text, then redraws the day tiles and detail areas for one of the four task
 * states, reading the current day, the day window and the task id from DailyTaskManager and saved
 * state from PlayerData. While shown, the panel listens to the manager's countdown and state
 * events. The miss states set a key price and remember the missed tile, which SureCostOnClick then
 * uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// each day task state
/// </summary>
public enum DailyTaskItemState
{
    /// <summary>
    /// State of one day tile, passed to DailyTaskItem.Init when the window is redrawn.
    /// </summary>
    Normal,//no to do
    Current,//current task target
    Miss,//miss target
    Complete,//complete task
}

/// <summary>
/// 每日任务状态
/// </summary>
public enum DailyTaskState
{
    /// <summary>
    /// 在进行任务中
    /// </summary>
    Running,
    /// <summary>
    /// 任务完成了 视觉效果是高倍宝箱准备领取
    /// </summary>
    Complete,
    /// <summary>
    /// miss一天
    /// </summary>
    MissOne,
    /// <summary>
    /// miss两天
    /// </summary>
    MissTwo,
}

/// <summary>
/// 超级大奖领取状态
/// </summary>
public enum SupperRewardState
{
    /// <summary>
    /// The chest moves forward only: UpdateCompleteTask raises CanNotGet to CanGet on day 15 or 30,
    /// and SupperRewardOnClick sets Geted.
    /// </summary>
    CanNotGet,
    CanGet,
    Geted,
}

/// <summary>
/// 每日登陆任务
/// 1.任务一共两个阶段 每个阶段有15张图标 每个阶段有一个任务
/// 2.找回任务需要消耗 1-15天的钥匙价格为5 16-30天价格为 10
/// </summary>
public class DailyTaskPanel : PanelBase
{
    /// <summary>
    /// 静态变量
    /// </summary>
    public static DailyTaskPanel Instance;
    /// <summary>
    /// 任务详情面板
    /// </summary>
    public GameObject taskDetailObj;
    /// <summary>
    /// miss详情面板
    /// </summary>
    public GameObject missDetailObj;
    /// <summary>
    /// 每日任务右边任务详情
    /// </summary>
    public GameObject taskDetailRightObj;
    /// <summary>
    /// 任务图标背景
    /// </summary>
    public GameObject taskIconBg;
    /// <summary>
    /// 超级大奖天数满足 宝箱显示
    /// </summary>
    public GameObject supperRewardConplete;
    /// <summary>
    /// 任务icon
    /// </summary>
    public Image taskIcon;
    /// <summary>
    /// 任务icon
    /// </summary>
    public Image grayTaskIcon;
    /// <summary>
    /// 任务描述
    /// </summary>
    public Text taskDesc;
    /// <summary>
    /// 任务剩余时间
    /// </summary>
    public Text taskLeftTimeText;
    /// <summary>
    /// 花费钥匙数量
    /// </summary>
    public Text costKeyText;
    /// <summary>
    /// 超级大奖标题
    /// </summary>
    public Text supperRewardTitleText;
    /// <summary>
    /// 任务完成进度
    /// </summary>
    public Text taskDetailProgressText;
    /// <summary>
    /// 超级大奖描述比如15天超级大奖
    /// </summary>
    public Text supperRewardText;
    /// <summary>
    /// 特效1
    /// </summary>
    public ParticleSystem particle;
    /// <summary>
    /// 超级大奖可以领取章节
    /// </summary>
    public ParticleSystem supperRewardPs01;
    /// <summary>
    /// 超级大奖可以领取章节
    /// </summary>
    public ParticleSystem supperRewardPs02;
    /// <summary>
    /// 任务icon图片数组
    /// </summary>
    public DailyTaskItem[] taskItemArray;
    /// <summary>
    /// 花钥匙数量
    /// </summary>
    private int costKeyCount = 0;
    /// <summary>
    /// miss任务索引 0-14
    /// </summary>
    private int missIndex = -1;
    /// <summary>
    /// miss任务id
    /// </summary>
    private int missId = -1;

    /// <summary>
    /// init 界面初始化 只调用一次
    /// </summary>
    public override void InitPanel()
    {
        // Instance is set before the base setup and the first redraw, so code reached from them
        // can already use DailyTaskPanel.Instance.
        Instance = this;
        base.InitPanel();
        // The guide effect stays hidden until a redraw places it on a tile.
        particle.gameObject.SetActive(false);
        TaskStateChange(PlayerData.Instance.GetTaskState());
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="hour"></param>
    /// <param name="minute"></param>
    /// <param name="second"></param>
    private void CountDown(int hour, int minute, int second)
    {
        // Only the hour value is written into the label.
        taskLeftTimeText.text = "下一个任务" + hour + "小时";
    }
    /// <summary>
    /// 任务状态改变 主动调用
    /// </summary>
    public void TaskStateChange(DailyTaskState state)
    {
        // The gray icon reuses the same sprite as the colored one.
        taskIcon.sprite = SpriteManager.Instance.GetSpriteByName(TaskPoolData.Instance.GetTaskIcon(DailyTaskManager.Instance.CurrentTaskId));
        grayTaskIcon.sprite = taskIcon.sprite;
        string desc = TaskPoolData.Instance.GetDesc(DailyTaskManager.Instance.CurrentTaskId);
        string count = TaskPoolData.Instance.GetTargetCount(DailyTaskManager.Instance.CurrentTaskId).ToString();
        // The config text holds a literal backslash-n, which becomes a real line break here.
        desc = desc.Replace("\\n","\n");
        // Every capital X in the description is replaced with the target count, so a text
        // containing other X letters would change too.
        desc = desc.Replace("X",count);
        taskDesc.text = desc;

        // The chest glow is stopped first, and only UpdateCompleteTask starts it again.
        supperRewardPs02.Stop();
        switch (state)
        {
            case DailyTaskState.Running:
                UpdateRunningTask();
                break;
            case DailyTaskState.Complete:
                UpdateCompleteTask();
                break;
            case DailyTaskState.MissOne:
                UpdateMissOneTask();
                break;
            case DailyTaskState.MissTwo:
                UpdateMissTwoTask();
                break;

        }
    }

    /// <summary>
    /// 更新当前任务状态
    /// </summary>
    private void UpdateRunningTask()
    {
        // The loop stops at the next-to-last entry, so the last day in the list gets no tile. Tile
        // index is the day minus the first day: for days 6..11 and current day 8, tiles 0-1 show
        // complete, tile 2 is current and tiles 3-4 are normal.
        List<int> days = DailyTaskManager.Instance.currentSixDays;
        for (int i = days[0]; i <= days[days.Count - 2]; i++)
        {
            if (i < DailyTaskManager.Instance.currentDays)
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Complete);
            }
            else if (i == DailyTaskManager.Instance.currentDays)
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Current);
                //指引位置
                particle.gameObject.SetActive(true);
                // The guide effect is moved under the current tile and reset to its center at
                // normal scale, so it follows that tile.
                particle.transform.SetParent(taskItemArray[i - days[0]].transform);
                particle.transform.localPosition = Vector3.zero;
                particle.transform.localScale = Vector3.one;
            }
            else
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Normal);
            }
        }
        taskDetailRightObj.SetActive(false);
        // Progress reads completed count over target count, for example 3/10.
        taskDetailProgressText.text = PlayerData.Instance.GetCurrentTaskCompleteCount() + "/" + TaskPoolData.Instance.GetTargetCount(DailyTaskManager.Instance.CurrentTaskId);
        taskIconBg.SetActive(true);
        taskDetailObj.SetActive(true);
        missDetailObj.SetActive(false);
        supperRewardConplete.SetActive(false);
        supperRewardText.gameObject.SetActive(true);
    }
    /// <summary>
    /// 任务完成了 
    /// </summary>
    private void UpdateCompleteTask()
    {
        // Same window walk as the running state, but the current day is also drawn as complete.
        List<int> days = DailyTaskManager.Instance.currentSixDays;
        for (int i = days[0]; i <= days[days.Count - 2]; i++)
        {
            if (i < DailyTaskManager.Instance.currentDays)
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Complete);
            }
            else if (i == DailyTaskManager.Instance.currentDays)
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Complete);
                //指引位置
                particle.gameObject.SetActive(true);
                particle.transform.SetParent(taskItemArray[i - days[0]].transform);
                particle.transform.localPosition = Vector3.zero;
                particle.transform.localScale = Vector3.one;
            }
            else
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Normal);
            }
        }
        // The icon background is hidden and the right-hand detail is shown, marking today's task
        // as done.
        taskIconBg.SetActive(false);
        taskDetailRightObj.SetActive(true);
        taskDetailObj.SetActive(true);
        missDetailObj.SetActive(false);
        // Days 15 and 30 end the two stages, so only then does the chest replace the reward text.
        if (DailyTaskManager.Instance.currentDays == 15 || DailyTaskManager.Instance.currentDays == 30)
        {
            supperRewardConplete.SetActive(true);
            supperRewardText.gameObject.SetActive(false);
            // The glow plays until the chest has been claimed.
            if (PlayerData.Instance.GetRewardJewelTreasureState() == SupperRewardState.CanNotGet || PlayerData.Instance.GetRewardJewelTreasureState() == SupperRewardState.CanGet)
            {
                supperRewardPs02.gameObject.SetActive(true);
                supperRewardPs02.Play();
            }
            if(PlayerData.Instance.GetRewardJewelTreasureState() == SupperRewardState.CanNotGet)
            {
                // The chest becomes claimable only once the milestone day's task is complete.
                PlayerData.Instance.SetRewardJewelTreasureState(SupperRewardState.CanGet);
            }
        }
        
    }
    /// <summary>
    ///一天Miss
    /// </summary>
    private void UpdateMissOneTask()
    {
        // The day just before the current day is the missed one.
        List<int> days = DailyTaskManager.Instance.currentSixDays;
        for (int i = days[0]; i <= days[days.Count - 2]; i++)
        {
            if (i < DailyTaskManager.Instance.currentDays - 1)
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Complete);
            }
            else if (i == DailyTaskManager.Instance.currentDays - 1)
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Miss);
                // The missed tile and day are kept for SureCostOnClick. If that day falls before
                // the window, neither is set and missIndex keeps its last value, starting at -1,
                // which SureCostOnClick rejects.
                missIndex = i - days[0];
                missId = i;
            }
            else if (i == DailyTaskManager.Instance.currentDays)
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Current);
                //指引位置
                particle.gameObject.SetActive(true);
                particle.transform.SetParent(taskItemArray[i - days[0]].transform);
                particle.transform.localPosition = Vector3.zero;
                particle.transform.localScale = Vector3.one;
            }
            else
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Normal);
            }
        }
        taskDetailObj.SetActive(false);
        missDetailObj.SetActive(true);
        //超级大奖动画处理
        if (DailyTaskManager.Instance.currentDays == 15 || DailyTaskManager.Instance.currentDays == 30)
        {
            // On a milestone day the guide effect is hidden again after the loop turned it on.
            particle.gameObject.SetActive(false);
        }
        // Recovering one day costs 5 keys up to day 15 and 10 keys after that.
        if (DailyTaskManager.Instance.currentDays <= 15)
        {
            costKeyCount = 5;
        }
        else
        {
            costKeyCount = 10;
        }
        costKeyText.text = costKeyCount.ToString();
    }
    /// <summary>
    ///两天Miss
    /// </summary>
    private void UpdateMissTwoTask()
    {
        // Two days before the current day are missed: with current day 10, days up to 7 are
        // complete, 8 and 9 are missed and 10 is current.
        List<int> days = DailyTaskManager.Instance.currentSixDays;
        for (int i = days[0]; i <= days[days.Count - 2]; i++)
        {
            if (i <= DailyTaskManager.Instance.currentDays - 3)
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Complete);
            }
            else if (i < DailyTaskManager.Instance.currentDays)
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Miss);
                // The loop runs upward, so the later missed day is kept, such as day 9;
                // SureCostOnClick also fixes the tile before it.
                missIndex = i - days[0];
                missId = i;
            }
            else if (i == DailyTaskManager.Instance.currentDays)
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Current);
                //指引位置
                particle.gameObject.SetActive(true);
                particle.transform.SetParent(taskItemArray[i - days[0]].transform);
                particle.transform.localPosition = Vector3.zero;
                particle.transform.localScale = Vector3.one;
            }
            else
            {
                taskItemArray[i - days[0]].Init(i, DailyTaskItemState.Normal);
            }
        }
        taskDetailObj.SetActive(false);
        missDetailObj.SetActive(true);
        // Two missed days cost twice the one-day price: 10 keys up to day 15, 20 keys after.
        if (DailyTaskManager.Instance.currentDays <= 15)
        {
            costKeyCount = 10;
        }
        else
        {
            costKeyCount = 20;
        }
        costKeyText.text = costKeyCount.ToString();
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        // The panel is redrawn from the saved state before the event handlers are added.
        TaskStateChange(PlayerData.Instance.GetTaskState());
        //改变倒计时监听
        DailyTaskManager.Instance.CountDownEvent += CountDown;
        //任务状态改变监听
        DailyTaskManager.Instance.TaskStateChangeEvent += TaskStateChange; 
        // The milestone title names the end day of the current stage: day 15 for days 1-15, else
        // day 30.
        supperRewardPs01.gameObject.SetActive(true);
        if(DailyTaskManager.Instance.currentDays <= 15)
        {
            supperRewardTitleText.text = "第15天";
        }
        else
        {
            supperRewardTitleText.text = "第30天";
        }
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Ui_Mission, new string[] { "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void HidePanel()
    {
        //改变倒计时监听
        DailyTaskManager.Instance.CountDownEvent -= CountDown;
        //任务状态改变监听
        DailyTaskManager.Instance.TaskStateChangeEvent -= TaskStateChange;
        // Removing the same handlers that ShowPanel added keeps one subscription each, as long as
        // show and hide calls alternate.
        particle.gameObject.SetActive(false);
        supperRewardPs02.gameObject.SetActive(false);
        supperRewardPs01.gameObject.SetActive(false);
        base.HidePanel();
    }
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public override void Back()
    {
        base.Back();
        // After the base back handling, the click sound plays and the panel is hidden through
        // UIManager.
        CloseOnClick();
    }
    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.DailyTaskPanel);
    }
    /// <summary>
    /// 点击确定消耗 miss 1day
    /// </summary>
    public void SureCostOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // costKeyCount is the price set by the last miss redraw; with too few keys a key purchase
        // offer opens instead.
        if (PlayerData.Instance.GetPropNum(PropType.Key) >= costKeyCount)
        {
            if (DailyTaskManager.Instance.currentTaskState == DailyTaskState.MissOne)
            {
                if (missIndex < 0)
                {
                    Debug.LogError("missIndex is erorr");
                    return;
                }
                taskItemArray[missIndex].Init(missId, DailyTaskItemState.Complete);
            }
            else if (DailyTaskManager.Instance.currentTaskState == DailyTaskState.MissTwo)
            {
                // At least 1 is needed because the tile before missIndex is also marked complete.
                if (missIndex < 1)
                {
                    Debug.LogError("missIndex is erorr");
                    return;
                }
                taskItemArray[missIndex].Init(missId, DailyTaskItemState.Complete);
                taskItemArray[missIndex - 1].Init(missId - 1, DailyTaskItemState.Complete);
            }
            taskDetailObj.SetActive(true);
            missDetailObj.SetActive(false);
            // The tiles are marked complete locally first, then the keys are taken and the manager
            // stores the day and switches back to Running.
            PlayerData.Instance.AddPropNum(PropType.Key, -costKeyCount);
            // The keys are spent before the manager is told the recovery succeeded.
            DailyTaskManager.Instance.SuccessMiss();
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Mission_Continue, new string[] { "CurrentDay", PlayerData.Instance.GetCurrentDays().ToString() });
        }
        else
        {
            // Nothing is spent here, and the miss detail stays open.
            PropNotEnoughGift.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey);
        }
    }
    /// <summary>
    /// 取消按钮
    /// </summary>
    public void CancleOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Declining the recovery is handled by the manager, and the break is then sent to
        // analytics.
        DailyTaskManager.Instance.GiveUpMiss();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Mission_Break, new string[] { "CurrentDay", PlayerData.Instance.GetCurrentDays().ToString() });
    }
    
    /// <summary>
    /// 超级大奖点击事件
    /// </summary>
    public void SupperRewardOnClick()
    {
        // Taps are ignored unless the chest is claimable, including after it has been claimed.
        if (PlayerData.Instance.GetRewardJewelTreasureState() != SupperRewardState.CanGet)
        {
            return;
        }
        // Geted is stored before the reward panel opens, so a second tap returns early.
        PlayerData.Instance.SetRewardJewelTreasureState(SupperRewardState.Geted);
        UIManager.Instance.HidePanel(PanelType.DailyTaskPanel);
        UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
        TreasureWinningPanel.Instance.OpenJewelTreasure();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Mission_ChestPower, new string[] { "CurrentDay", PlayerData.Instance.GetCurrentDays().ToString() });
    }
}
