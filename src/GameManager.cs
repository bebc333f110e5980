using UnityEngine;

/// <summary>
/// 游戏入口 Creates the daily task, then gives every panel its InitPanel.
/// </summary>
public class GameManager : MonoBehaviour
{
    private void Start()
    {
        DailyTaskManager.Instance.Init();
        DailyTaskManager.Instance.CreateTask();
        UIManager.Instance.InitPanels();
    }
}
