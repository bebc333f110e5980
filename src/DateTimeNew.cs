using System;

/// <summary>
/// 游戏时间
/// </summary>
public class DateTimeNew
{
    public static DateTime Now
    {
        get
        {
            return DateTime.Now;
        }
    }
}
