/*
 * Each test writes a save, starts a fresh scene and drives it with the text commands the example
 * takes, such as UIManager.ShowPanel or DailyTaskPanel.SureCostOnClick. It then checks both the
 * saved player data and the texts, sprites and objects the panels show. Prop counts are compared
 * with the count read just before the command, so no assertion rests on the starting amounts.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs run as the example runs them: the scene, its panels and the typed commands.
/// </summary>
public class PanelTests : GameTest
{
    [Fact]
    public void StartShowsTodaysTaskAndCountsDownToMidnight()
    {
        Host host = Start();
        host.Run("UIManager.ShowPanel DailyTaskPanel");
        host.Run("wait 1");

        Assert.Equal(1, Manager.currentDays);
        Assert.Equal(DailyTaskState.Running, Manager.currentTaskState);
        // At 21:30 this gives 2 of the 2.5 hours left; the text may read 2 or 3, so both are
        // accepted, which covers rounding up and the clock moving on between the two readings.
        int hours = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalHours;
        Assert.Contains(Panel.taskLeftTimeText.text, new[] { "下一个任务" + hours + "小时", "下一个任务" + (hours + 1) + "小时" });
    }

    [Fact]
    public void OpenPanelShowsTilesTaskAndChestTitle()
    {
        // Day 17 is Running with the window 16-20 and 30, so tile 0 is day 16, already done, tile
        // 1 is today and tile 4 is day 20, still ahead.
        Save(17, DailyTaskState.Running, 0, 16, 17, 18, 19, 20, 30);
        Start().Run("UIManager.ShowPanel DailyTaskPanel");

        DailyTaskItem[] tiles = Panel.taskItemArray;
        Assert.Equal("Sprite/tile_bg_complete", tiles[0].bgImage.sprite.name);
        Assert.Equal("Sprite/tile_bg_current", tiles[1].bgImage.sprite.name);
        Assert.Equal("Sprite/tile_bg_normal", tiles[4].bgImage.sprite.name);
        // The day text counts within the stage, day 17 being its second day, while the title gives
        // the absolute day.
        Assert.Equal("第2天", tiles[1].dayText.text);
        Assert.Equal("第17天", tiles[1].titleText.text);
        Assert.Equal("Sprite/prop_bomb", tiles[1].imageArray[1].sprite.name);
        Assert.Equal("220", tiles[1].textArray[0].text);
        Assert.Equal("Sprite/task_score", Panel.taskIcon.sprite.name);
        // The table's description holds a literal backslash-n and an X; the panel shows a real
        // line break and today's target, 2000.
        Assert.Equal("单局得分\n达到2000分", Panel.taskDesc.text);
        Assert.Equal("0/2000", Panel.taskDetailProgressText.text);
        Assert.Equal("第30天", Panel.supperRewardTitleText.text);
        Assert.Contains("[event] Ui_Mission Level 1", log.ToString());
    }

    [Fact]
    public void CheckCompletesOnlyTodaysTypeAtItsTarget()
    {
        Save(1, DailyTaskState.Running, 0, 1, 2, 3, 4, 5, 15);
        Host host = Start();
        int coins = PlayerData.Instance.GetPropNum(PropType.Coin);
        // A ClearBrick count does nothing on a Score day, however high, and 999 stays one short of
        // the 1000 target.
        host.Run("DailyTaskManager.Check ClearBrick 5000");
        host.Run("DailyTaskManager.Check Score 999");
        host.Run("UIManager.ShowPanel DailyTaskPanel");

        Assert.Equal(DailyTaskState.Running, PlayerData.Instance.GetTaskState());
        Assert.Equal("999/1000", Panel.taskDetailProgressText.text);
        host.Run("DailyTaskManager.Check Score 1000");
        Assert.Equal(DailyTaskState.Complete, PlayerData.Instance.GetTaskState());
        Assert.False(Panel.taskIconBg.activeSelf);
        Assert.True(IconItemShowManager.Instance.taskCompleteTip.activeSelf);
        Assert.Contains("[audio] Sound/NewRecord", log.ToString());
        Assert.Contains("[event] Mission_Complete CurrentDay 1", log.ToString());

        // Day 1's tile grants its 60 coins when it turns Complete, not again at the next showing.
        host.Run("DailyTaskPanel.Back");
        host.Run("UIManager.ShowPanel DailyTaskPanel");
        Assert.Equal(coins + 60, PlayerData.Instance.GetPropNum(PropType.Coin));
    }

    [Fact]
    public void ChestOfDayFifteenOpensOnce()
    {
        // Day 15 done opens the first stage's chest; the second click must grant nothing more.
        Save(15, DailyTaskState.Complete, 0, 10, 11, 12, 13, 14, 15);
        Host host = Start();
        host.Run("UIManager.ShowPanel DailyTaskPanel");
        Assert.Equal(SupperRewardState.CanGet, PlayerData.Instance.GetRewardJewelTreasureState());
        int keys = PlayerData.Instance.GetPropNum(PropType.Key);

        host.Run("DailyTaskPanel.SupperRewardOnClick");
        host.Run("DailyTaskPanel.SupperRewardOnClick");

        Assert.Equal(SupperRewardState.Geted, PlayerData.Instance.GetRewardJewelTreasureState());
        Assert.False(Panel.gameObject.activeSelf);
        Assert.True(TreasureWinningPanel.Instance.gameObject.activeSelf);
        Assert.Equal("5", TreasureWinningPanel.Instance.countTexts[1].text);
        // Five keys, not ten, show the chest paid out once.
        Assert.Equal(keys + 5, PlayerData.Instance.GetPropNum(PropType.Key));
    }

    [Fact]
    public void MakeUpOneDayTakesFiveKeysAndMarksTheMissedTileDone()
    {
        Save(2, DailyTaskState.Running, 1, 1, 2, 3, 4, 5, 15);
        // Adds the five keys that a single missed day costs, so the make-up can be paid.
        PlayerData.Instance.AddPropNum(PropType.Key, 5);
        Host host = Start();
        host.Run("UIManager.ShowPanel DailyTaskPanel");
        Assert.Equal("5", Panel.costKeyText.text);
        int keys = PlayerData.Instance.GetPropNum(PropType.Key);

        host.Run("DailyTaskPanel.SureCostOnClick");

        Assert.Equal(keys - 5, PlayerData.Instance.GetPropNum(PropType.Key));
        // Tile 1 is day 2, the day that was missed.
        Assert.True(Panel.taskItemArray[1].completeObj.activeSelf);
        Assert.Equal(DailyTaskState.Running, PlayerData.Instance.GetTaskState());
        Assert.Equal(3, PlayerData.Instance.GetCurrentDays());
    }

    [Fact]
    public void MakeUpWithTooFewKeysShowsTheKeyPack()
    {
        // Two days missed on day 17 cost 20 keys, and no keys are added here, so the pack offering
        // keys opens and the state stays MissTwo.
        Save(17, DailyTaskState.Running, 2, 16, 17, 18, 19, 20, 30);
        Host host = Start();
        host.Run("UIManager.ShowPanel DailyTaskPanel");
        Assert.Equal("20", Panel.costKeyText.text);

        host.Run("DailyTaskPanel.SureCostOnClick");

        Assert.True(PropNotEnoughGift.Instance.gameObject.activeSelf);
        Assert.Equal("ThreeHundredTwentyFiveKey", PropNotEnoughGift.Instance.giftText.text);
        Assert.Equal(DailyTaskState.MissTwo, PlayerData.Instance.GetTaskState());
    }

    [Fact]
    public void GiveUpHidesPanelAndRestartsAtDayOneWithNewTasks()
    {
        // Save gives ids 1 to 6, so every id above 6 proves the restart drew new tasks.
        Save(7, DailyTaskState.Running, 1, 5, 6, 7, 8, 9, 15);
        Host host = Start();
        host.Run("UIManager.ShowPanel DailyTaskPanel");

        host.Run("DailyTaskPanel.CancleOnClick");

        Assert.False(Panel.gameObject.activeSelf);
        Assert.Equal(1, PlayerData.Instance.GetCurrentDays());
        Assert.Equal(DailyTaskState.Running, PlayerData.Instance.GetTaskState());
        Assert.All(PlayerData.Instance.GetCurrentSixTaskId(), id => Assert.True(id > 6));
        Assert.Equal(PlayerData.Instance.GetCurrentSixTaskId()[0], Manager.CurrentTaskId);
    }

    [Fact]
    public void ClaimShowsTheGiftAndMovesToTheNextDay()
    {
        // Day 4 is done today; its award is two keys, and claiming moves to day 5 with the window
        // slid as at a new day's start.
        Save(4, DailyTaskState.Complete, 0, 1, 2, 3, 4, 5, 15);
        Host host = Start();
        int keys = PlayerData.Instance.GetPropNum(PropType.Key);
        host.Run("DailyTaskManager.GetFinishRewardOnClick");

        Assert.True(GiftPanel.Instance.gameObject.activeSelf);
        Assert.Equal("Sprite/prop_key", GiftPanel.Instance.iconImages[0].sprite.name);
        Assert.Equal("2", GiftPanel.Instance.countTexts[0].text);
        Assert.Equal(keys + 2, PlayerData.Instance.GetPropNum(PropType.Key));
        Assert.Equal(5, PlayerData.Instance.GetCurrentDays());
        Assert.Equal(new[] { 5, 6, 7, 8, 9, 15 }, Manager.currentSixDays);
        Assert.Equal(DailyTaskState.Running, PlayerData.Instance.GetTaskState());
    }

    [Fact]
    public void ClaimOnDayThirtyStaysOnDayThirty()
    {
        Save(30, DailyTaskState.Complete, 0, 25, 26, 27, 28, 29, 30);
        // Unlike starting the game after day 30, which goes back to day 1, claiming on day 30 does
        // not move the day.
        Start().Run("DailyTaskManager.GetFinishRewardOnClick");

        Assert.Equal(30, PlayerData.Instance.GetCurrentDays());
    }

    [Fact]
    public void EventDataUpdateClaimsACompleteTaskAfterItsDayEnds()
    {
        Save(4, DailyTaskState.Complete, 0, 1, 2, 3, 4, 5, 15);
        Host host = Start();
        // The task was finished today, so this first update does not claim it.
        host.Run("EventData.ReceiveEventData");
        Assert.Equal(4, PlayerData.Instance.GetCurrentDays());
        Assert.False(GiftPanel.Instance.gameObject.activeSelf);

        // One second before today's midnight puts the finish on yesterday, so the next update
        // claims the reward and moves on.
        PlayerData.Instance.SetTaskFinishTime(DateTime.Today.AddSeconds(-1));
        host.Run("EventData.ReceiveEventData");

        Assert.Equal(5, PlayerData.Instance.GetCurrentDays());
        Assert.True(GiftPanel.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void FinishMissAndStartSetTheStateAndTellThePanel()
    {
        Save(3, DailyTaskState.Running, 0, 1, 2, 3, 4, 5, 15);
        Host host = Start();
        host.Run("UIManager.ShowPanel DailyTaskPanel");

        // Each call sets the saved state and brings up the part of the open panel that matches it.
        host.Run("DailyTaskManager.FinishTask");
        Assert.Equal(DailyTaskState.Complete, PlayerData.Instance.GetTaskState());
        Assert.True(Panel.taskDetailRightObj.activeSelf);
        host.Run("DailyTaskManager.TaskMiss");
        Assert.Equal(DailyTaskState.MissOne, PlayerData.Instance.GetTaskState());
        Assert.True(Panel.missDetailObj.activeSelf);
        host.Run("DailyTaskManager.TaskStart");
        Assert.Equal(DailyTaskState.Running, PlayerData.Instance.GetTaskState());
        Assert.True(Panel.taskDetailObj.activeSelf);
    }

    [Fact]
    public void BackClosesThePanelAndStopsItsHandlers()
    {
        Host host = Start();
        host.Run("UIManager.ShowPanel DailyTaskPanel");

        host.Run("DailyTaskPanel.Back");
        // After Back, finishing the task leaves the icon background shown and the cleared time
        // text stays empty through the wait, so the closed panel no longer reacts.
        host.Run("DailyTaskManager.FinishTask");
        Panel.taskLeftTimeText.text = "";
        host.Run("wait 1");

        Assert.False(Panel.gameObject.activeSelf);
        Assert.Contains("[audio] Sound/CloseBtClick", log.ToString());
        Assert.True(Panel.taskIconBg.activeSelf);
        Assert.Equal("", Panel.taskLeftTimeText.text);
    }
}
