using UnityEngine.UI;

/// <summary>
/// 宝箱开奖界面
/// </summary>
public class TreasureWinningPanel : PanelBase
{
    public static TreasureWinningPanel Instance;
    /// <summary>
    /// 奖励图标
    /// </summary>
    public Image[] iconImages;
    /// <summary>
    /// 奖励数量
    /// </summary>
    public Text[] countTexts;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    /// <summary>
    /// 打开第15天或第30天的宝箱 No tile shows the last day of a stage, so its DailyTaskData awards
    /// are the chest's: each is shown and added to the player's props.
    /// </summary>
    public void OpenJewelTreasure()
    {
        int day = DailyTaskManager.Instance.currentDays;
        int[] countArray = DailyTaskData.Instance.GetAwardCount(day);
        int[] typeArray = DailyTaskData.Instance.GetAwardType(day);
        for (int i = 0; i < typeArray.Length; i++)
        {
            iconImages[i].sprite = SpriteManager.Instance.GetSpriteByName(PropTypeData.Instance.GetPropIconName(typeArray[i]));
            countTexts[i].text = countArray[i].ToString();
            PlayerData.Instance.AddPropNum(PropTypeData.Instance.GetPropType(typeArray[i]), countArray[i]);
        }
        PlayerData.Instance.SaveData();
    }
}
