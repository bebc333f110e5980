using UnityEngine.UI;

/// <summary>
/// 付费礼包
/// </summary>
public enum PayType
{
    ThreeHundredTwentyFiveKey,
}

/// <summary>
/// 道具不足礼包 Shows the offer of a pack; its purchase would go to the store's billing, which is
/// not part of these scripts.
/// </summary>
public class PropNotEnoughGift : PanelBase
{
    public static PropNotEnoughGift Instance;
    /// <summary>
    /// 礼包名称
    /// </summary>
    public Text giftText;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    public void ShowGift(PayType payType)
    {
        giftText.text = payType.ToString();
        ShowPanel();
    }
}
