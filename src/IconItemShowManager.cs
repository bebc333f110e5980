using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 图标提示管理
/// </summary>
public class IconItemShowManager : SingletonMonoBehaviour<IconItemShowManager>
{
    /// <summary>
    /// 任务完成提示
    /// </summary>
    public GameObject taskCompleteTip;
    /// <summary>
    /// 提示显示秒数
    /// </summary>
    public float tipShowTime = 2f;

    private Action tipCallback;

    /// <summary>
    /// Shows the task-complete tip; after tipShowTime it hides and callback runs.
    /// </summary>
    public void ShowTaskCompleteTip(Action callback)
    {
        tipCallback = callback;
        taskCompleteTip.SetActive(true);
        StartCoroutine("HideTaskCompleteTip");
    }

    private IEnumerator HideTaskCompleteTip()
    {
        float leftTime = tipShowTime;
        while (leftTime > 0)
        {
            leftTime -= Time.deltaTime;
            yield return null;
        }
        taskCompleteTip.SetActive(false);
        if (tipCallback != null)
        {
            tipCallback();
        }
    }
}
