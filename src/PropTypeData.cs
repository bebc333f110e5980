/// <summary>
/// 道具类型
/// </summary>
public enum PropType
{
    Coin,
    Key,
    Hammer,
    Bomb,
}

/// <summary>
/// Row accessor for the "PropTypeData" table; the award types of DailyTaskData and the item ids of
/// TaskPoolData are its ids.
/// </summary>
public class PropTypeData : IData<PropTypeData>
{
    #region Construction
    public PropTypeData()
    {
        InitData("PropTypeData");
    }
    #endregion

    public PropType GetPropType(int id)
    {
        return (PropType)System.Enum.Parse(typeof(PropType), GetProperty("PropType", id));
    }

    public string GetPropIconName(int id)
    {
        return GetProperty("PropIconName", id);
    }
}
