/// <summary>
/// 奖励动画类型
/// </summary>
public enum RewardAnimationType
{
    OfflineRevenue,
}

/// <summary>
/// 奖励数据 propId is a PropTypeData id.
/// </summary>
public class RewardData
{
    public int propId;
    public int count;
    public RewardAnimationType animationType;

    public RewardData(int propId, int count, RewardAnimationType animationType)
    {
        this.propId = propId;
        this.count = count;
        this.animationType = animationType;
    }
}
