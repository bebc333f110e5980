using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 奖励界面
/// </summary>
public class GiftPanel : PanelBase
{
    public static GiftPanel Instance;
    /// <summary>
    /// 奖励图标 each with its count text under it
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
    /// Shows each reward's icon and count and adds it to the player's props.
    /// </summary>
    public void ShowReward(List<RewardData> rewards)
    {
        for (int i = 0; i < iconImages.Length; i++)
        {
            iconImages[i].gameObject.SetActive(i < rewards.Count);
        }
        for (int i = 0; i < rewards.Count; i++)
        {
            iconImages[i].sprite = SpriteManager.Instance.GetSpriteByName(PropTypeData.Instance.GetPropIconName(rewards[i].propId));
            countTexts[i].text = rewards[i].count.ToString();
            PlayerData.Instance.AddPropNum(PropTypeData.Instance.GetPropType(rewards[i].propId), rewards[i].count);
        }
        PlayerData.Instance.SaveData();
    }
}
