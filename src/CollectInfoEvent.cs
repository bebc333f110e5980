// Stands in for the analytics service, which is not rebuilt: each event is written to the log.
using UnityEngine;

/// <summary>
/// 打点统计
/// </summary>
public class CollectInfoEvent
{
    public enum EventType
    {
        Ui_Mission,
        Mission_Complete,
        Mission_Received,
        Mission_Continue,
        Mission_Break,
        Mission_ChestPower,
    }

    /// <summary>
    /// param holds name, value pairs, e.g. { "CurrentDay", "3" }.
    /// </summary>
    public static void SendEvent(EventType type, string[] param)
    {
        Debug.Log("[event] " + type + " " + string.Join(" ", param));
    }
}
