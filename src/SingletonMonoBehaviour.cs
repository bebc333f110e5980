using UnityEngine;

/// <summary>
/// 单例组件 Instance is the scene's one component of type T, set when it wakes.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
