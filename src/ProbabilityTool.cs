using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 概率工具
/// </summary>
public class ProbabilityTool
{
    public static readonly ProbabilityTool Instance = new ProbabilityTool();

    private Random random = new Random();

    /// <summary>
    /// Draws num distinct keys, each draw picking a key still left with a chance of its weight over
    /// the weights left; none for num &lt;= 0, and at most every key.
    /// </summary>
    public List<int> GetRandArray(Dictionary<int, float> weightDic, int num)
    {
        Dictionary<int, float> leftDic = new Dictionary<int, float>(weightDic);
        List<int> keys = new List<int>();
        while (keys.Count < num && leftDic.Count > 0)
        {
            float rand = (float)random.NextDouble() * leftDic.Values.Sum();
            int key = 0;
            foreach (KeyValuePair<int, float> pair in leftDic)
            {
                key = pair.Key;
                if (rand < pair.Value)
                {
                    break;
                }
                rand -= pair.Value;
            }
            keys.Add(key);
            leftDic.Remove(key);
        }
        return keys;
    }
}
