using System;

/// <summary>
/// 类型转换工具
/// </summary>
public class ConvertTool
{
    /// <summary>
    /// Splits val at separator and converts each part to T; a part that is not a T throws.
    /// </summary>
    public static T[] StringToAnyTypeArray<T>(string val, char separator)
    {
        string[] parts = val.Split(separator);
        T[] array = new T[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            array[i] = (T)Convert.ChangeType(parts[i], typeof(T));
        }
        return array;
    }
}
