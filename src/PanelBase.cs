using UnityEngine;

/// <summary>
/// 界面基类 A panel is shown and hidden with its object.
/// </summary>
public class PanelBase : MonoBehaviour
{
    /// <summary>
    /// init 界面初始化 只调用一次 the panel starts hidden
    /// </summary>
    public virtual void InitPanel()
    {
        gameObject.SetActive(false);
    }

    public virtual void ShowPanel()
    {
        gameObject.SetActive(true);
    }

    public virtual void HidePanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 返回键
    /// </summary>
    public virtual void Back()
    {
    }
}
