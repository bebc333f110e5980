using System;

/// <summary>
/// 活动数据 The game's server that sends new event data is not rebuilt: whoever receives it calls
/// ReceiveEventData.
/// </summary>
public class EventData
{
    /// <summary>
    /// 活动数据更新
    /// </summary>
    public static event Action OnEventDataUpdate;

    /// <summary>
    /// 收到新的活动数据
    /// </summary>
    public static void ReceiveEventData()
    {
        if (OnEventDataUpdate != null)
        {
            OnEventDataUpdate();
        }
    }
}
