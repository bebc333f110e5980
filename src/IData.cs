using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 表格数据基类 Reads a tab-separated table from Resources/Data: a header row of column names, then
/// one row per id, the id in the first column.
/// </summary>
public class IData<T> where T : IData<T>, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    private Dictionary<int, Dictionary<string, string>> rows = new Dictionary<int, Dictionary<string, string>>();

    protected void InitData(string tableName)
    {
        string[] lines = Resources.Load<TextAsset>("Data/" + tableName).text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        string[] columns = lines[0].Split('\t');
        rows.Clear();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 0; j < columns.Length; j++)
            {
                row[columns[j]] = cells[j];
            }
            rows[int.Parse(cells[0])] = row;
        }
    }

    protected string GetProperty(string column, int id)
    {
        return rows[id][column];
    }
}
