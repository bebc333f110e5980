using System;
using UnityEngine;

/// <summary>
/// 界面类型 Each is the name of its panel's class.
/// </summary>
public enum PanelType
{
    DailyTaskPanel,
    GiftPanel,
    TreasureWinningPanel,
}

/// <summary>
/// 界面管理
/// </summary>
public class UIManager : SingletonMonoBehaviour<UIManager>
{
    /// <summary>
    /// 场景中所有界面
    /// </summary>
    public PanelBase[] panels;

    /// <summary>
    /// 初始化所有界面 只调用一次
    /// </summary>
    public void InitPanels()
    {
        foreach (PanelBase panel in panels)
        {
            panel.InitPanel();
        }
    }

    public void ShowPanel(PanelType type)
    {
        ShowPanel(type, null, null);
    }

    /// <summary>
    /// Shows the panel, then runs callback.
    /// </summary>
    public void ShowPanel(PanelType type, object data, Action callback)
    {
        GetPanel(type).ShowPanel();
        if (callback != null)
        {
            callback();
        }
    }

    public void HidePanel(PanelType type)
    {
        GetPanel(type).HidePanel();
    }

    private PanelBase GetPanel(PanelType type)
    {
        return Array.Find(panels, panel => panel.GetType().Name == type.ToString());
    }
}
